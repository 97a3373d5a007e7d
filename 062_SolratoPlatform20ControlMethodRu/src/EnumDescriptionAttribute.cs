using System.ComponentModel;

namespace Solrato.Platform20.Control.MethodRun
{
    /// <summary>
    /// Display text of an enum member. It is a DescriptionAttribute, so the common GetDescription
    /// extension returns it.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class EnumDescriptionAttribute : DescriptionAttribute
    {
        public EnumDescriptionAttribute(string description) : base(description)
        {
        }
    }
}
