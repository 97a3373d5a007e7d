/*
 * Pairs a command type with the concentration unit to use for it; Method keeps a list of these
 * pairs.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity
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
