using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization
{
    /// <summary>
    /// Necessary because of uncertainty for serialization to distinguish between 2 classed
    /// inherited from the same class.
    /// </summary>
    [DataContract]
    public class AimForImmobilizationCommand : BaseCommand
    {}

    /// <summary>
    /// Necessary because of uncertainty for serialization to distinguish between 2 classed
    /// inherited from the same class.
    /// </summary>
    [DataContract]
    public class ImmobilizationCommand : BaseCommand
    {}
}
