using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity
{
    /// <summary>
    /// KnownType entries let PositionRows, typed as an interface, hold these three concrete row
    /// types when reading.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandPositionRow))]
    [KnownType(typeof(CommandPositionRowMapped))]
    [KnownType(typeof(CommandPositionRowMappedSingleCycleKinetics))]
  public class CommandCycleData
    {
        /// <summary>
        /// This member contains a list of an inject command and its child commands (note: there cannot be any child commands with a different position per channel, but as there is always at least 1 channel, hence one PositionRow, the structure is needed).
        /// 
        /// Note that a CommandCycleData that has an InjectCommand as its Command member, cannot have ChildCommandCycleDataList, there we can only have a dual, polyinject, and carry over command.
        /// </summary>
        [DataMember()]
        public List<CommandCycleData> ChildCommandCycleDataList { get; set; }        

        /// <summary>
        /// Interface-typed list, so only the KnownType classes above can be deserialized into it.
        /// </summary>
        [DataMember]
        public List<ICommandPositionRow> PositionRows { get; set; }

        /// <summary>
        /// Polymorphic command; its concrete type must be a known subclass of BaseCommand.
        /// </summary>
        [DataMember]
        public BaseCommand Command { get; set; }         
        
    }
}
