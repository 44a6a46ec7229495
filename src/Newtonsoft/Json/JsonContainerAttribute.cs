using System;

namespace Newtonsoft.Json
{
    /// <summary>
    /// Instructs the <see cref="JsonSerializer"/> how to serialize the collection.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false)]
    public abstract class JsonContainerAttribute : Attribute
    {
        /// <summary>
        /// Nullable so the serializer can tell an unset value from an explicit false; the getter
        /// reports unset as false.
        /// </summary>
        internal bool? _isReference;
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether to preserve object references.
        /// </summary>
        /// <value><c>true</c> to keep object reference; otherwise, <c>false</c>. The default value is <c>false</c>.</value>
        public bool IsReference
        {
            // Unset reads as false, but only an explicit set makes _isReference non-null.
            get { return _isReference ?? false; }
            set { _isReference = value; }
        }

        protected JsonContainerAttribute()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="JsonContainerAttribute"/> class with the specified container Id.
        /// </summary>
        /// <param name="id">The container Id.</param>
        protected JsonContainerAttribute(string id)
        {
            // Only Id is set here; Title, Description and IsReference stay at their defaults.
            Id = id;
        }
    }
}
