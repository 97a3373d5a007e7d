/*
 * Pairs a command type with the concentration unit chosen for it, each stored as its own data
 * member.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity
{
    [DataContract]
    public class ConcentrationUnitSetting
    {
        [DataMember]
        public CommandType CommandType { get; set; }
        [DataMember]
        public ConcentrationUnit ConcentrationUnitType { get; set; }
    }
}
