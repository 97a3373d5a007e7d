using System;

namespace Solrato.Platform20.Common.Validation
{
    /// <summary>
    /// Code annotation: the marked parameter or member must hold a value, not null nor empty.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ValueRequiredAttribute : Attribute
    {
    }
}
