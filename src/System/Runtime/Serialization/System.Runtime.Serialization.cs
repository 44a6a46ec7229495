/*
 * Declares an EnumMemberAttribute that goes on fields, at most once each, is not inherited, and
 * holds a settable Value string.
 */
using System;

namespace System.Runtime.Serialization {
	[AttributeUsage(AttributeTargets.Field, AllowMultiple=false, Inherited=false)]
	public sealed class EnumMemberAttribute : Attribute {
		private string value;

		public EnumMemberAttribute() {}

		public string Value {
			get { return value; }
			set { this.value = value; }
		}
	}
}
