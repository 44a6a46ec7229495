/*
 * Wraps a sequence of JSON tokens in a struct that enumerates it and looks up each token's values
 * by key, with Empty as a shared empty instance.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Newtonsoft.Json.Linq
{
    public struct JEnumerable<T> : IJEnumerable<T>, IEnumerable<T>, IEnumerable where T : JToken
    {
        public static readonly JEnumerable<T> Empty = new JEnumerable<T>(Enumerable.Empty<T>());

        private IEnumerable<T> _enumerable;

        public JEnumerable(IEnumerable<T> enumerable)
        {
            ValidationUtils.ArgumentNotNull(enumerable, "enumerable");
            _enumerable = enumerable;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _enumerable.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Returns the values found under key in every token of the sequence, wrapped again as a
        /// JEnumerable.
        /// </summary>
        public IJEnumerable<JToken> this[object key]
        {
            get { return new JEnumerable<JToken>(_enumerable.Values<T, JToken>(key)); }
        }

        public override bool Equals(object obj)
        {
            // Two instances are equal when their wrapped sequences are equal by that sequence's
            // own Equals, and GetHashCode uses the same object.
            if (obj is JEnumerable<T>)
                return _enumerable.Equals(((JEnumerable<T>)obj)._enumerable);

            return false;
        }

        public override int GetHashCode()
        {
            return _enumerable.GetHashCode();
        }
    }
}
