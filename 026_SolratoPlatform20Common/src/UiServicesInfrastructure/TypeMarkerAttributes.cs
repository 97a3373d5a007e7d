using System;

namespace Solrato.Platform20.Common.UiServicesInfrastructure
{
    /// <summary>
    /// Marks a type whose members may only be used with the permissions of the calling user.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct, Inherited = false)]
    public sealed class PermissionSetAwareTypeAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a type whose implementations may, but need not, be permission set aware.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct, Inherited = false)]
    public sealed class OptionallyPermissionSetAwareTypeAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a type that is sent through data contracts.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct | AttributeTargets.Enum, Inherited = false)]
    public sealed class DataContractAwareTypeAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a member whose type must be a known type of the data contract.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class IsDataContractKnownTypeAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a type whose calls may take long and so are made asynchronously; the chapter says
    /// which part of the program the rule comes from.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method, Inherited = false)]
    public sealed class AsyncTimeConsumptionCriticalAttribute : Attribute
    {
        public AsyncTimeConsumptionCriticalAttribute(Chapter chapter)
        {
            Chapter = chapter;
        }

        public Chapter Chapter { get; }
    }

    public enum Chapter
    {
        Legacy
    }
}
