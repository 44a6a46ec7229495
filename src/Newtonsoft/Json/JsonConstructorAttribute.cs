using System;

namespace Newtonsoft.Json
{
    /// <summary>
    /// Instructs the <see cref="JsonSerializer"/> to use the specified constructor when creating the object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Property, AllowMultiple = false)]
    public sealed class JsonConstructorAttribute : Attribute
    {
    }
}
