/*
 * Pairs a command type with the concentration unit chosen for it, so one unit can be recorded per
 * command type.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity
{
    using System.Runtime.Serialization;
    using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity;

    [DataContract]
    public class ConcentrationUnitSetting
    {
        [DataMember]
        public CommandType CommandType { get; set; }

        /// <summary>
        /// Holds None, the enum's zero member, when not set.
        /// </summary>
        [DataMember]
        public ConcentrationUnit ConcentrationUnitType { get; set; }
    }
}
