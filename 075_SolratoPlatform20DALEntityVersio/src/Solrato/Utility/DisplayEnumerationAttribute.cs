namespace Solrato.Utility
{
    using System;

    /// <summary>
    /// Names the display text of an enumeration member: Name is the key of a static string property
    /// of ResourceType.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class DisplayEnumerationAttribute : Attribute
    {
        public string Name { get; set; }

        public Type ResourceType { get; set; }
    }
}
