using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity
{
    /// <summary>
    /// This class represents the AssayStepCycleRun.CommandCycleData,
    /// by serializing a CommandCycleDataMapped which represents the source.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandPositionRow))]
    [KnownType(typeof(CommandPositionRowMapped))]
    [KnownType(typeof(CommandPositionRowMappedSingleCycleKinetics))]
    public class CommandCycleData
    {
        #region Properties

        /// <summary>
        /// <see cref="CommandCycleDataMapped.ChildCommandCycleDataList"/>
        /// </summary>
        [DataMember]
        public List<CommandCycleData> ChildCommandCycleDataList { get; set; }

        /// <summary>
        /// <see cref="CommandCycleDataMapped.PositionRows"/>
        /// </summary>
        [DataMember]
        public List<ICommandPositionRow> PositionRows { get; set; }

        /// <summary>
        /// <see cref="CommandCycleDataMapped.Command"/>
        /// </summary>
        [DataMember]
        public BaseCommand Command { get; set; }

        #endregion

    }
}
