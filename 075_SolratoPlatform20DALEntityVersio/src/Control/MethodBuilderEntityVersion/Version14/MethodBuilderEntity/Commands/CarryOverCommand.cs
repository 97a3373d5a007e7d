using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Information command for data source (UI) to determine if the correct pair of commands C+D or C+DprtA exists in 
    /// given assay step.
    /// </summary>
    [DataContract]
    public sealed class CarryOverCommand : BaseCommand
    {
    }
}
