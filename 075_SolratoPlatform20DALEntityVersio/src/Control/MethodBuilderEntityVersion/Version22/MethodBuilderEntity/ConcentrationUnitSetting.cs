using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity
{
    /// <summary>
    /// ConcentrationUnit setting for each command type.
    /// </summary>
    [DataContract]
    public class ConcentrationUnitSetting
    {
        #region Properties

        /// <summary>
        /// The command type this setting applies to.
        /// </summary>
        [DataMember]
        public CommandType CommandType { get; set; }

        /// <summary>
        /// The concentration unit used for the command type.
        /// </summary>
        [DataMember]
        public ConcentrationUnit ConcentrationUnitType { get; set; }

        #endregion
    }
}
