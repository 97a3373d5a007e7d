using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity
{
    /// <summary>
    /// This class represents the AssayStepCycleRun.CycleDataRow,
    /// by serializing as source CycleDataRow.
    /// </summary>
    [DataContract]
    public class CycleDataRow
    {
        #region Properties

        /// <summary>
        /// Every command has some corresponding positions.
        /// Per position the maximum number of injections can be defined
        /// and per injection a channel selection must be available.
        /// All content is represented in the command cycle data.
        /// <see cref="CycleDataRow.CommandCycleDataList"/>
        /// </summary>
        [DataMember]
        public List<CommandCycleData> CommandCycleDataList { get; set; }

        /// <summary>
        /// Contains non-variable position identifier and the list of identifiers of the column data values within the run data row in a cycle.
        /// <see cref="CycleDataRow.CycleInstances"/>
        /// </summary>
        [DataMember]
        public List<CycleInstance> CycleInstances { get; set; }

        #endregion

    }
}
