/*
 * Pairs a command type with the concentration unit chosen for it. Method keeps a list of these
 * next to its single ConcentrationUnit.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity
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
