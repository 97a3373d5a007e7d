using System.Collections.Generic;

using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity
{
    /// <summary>
    /// A cycle row as saved, with its command data and the instances built from it.
    /// </summary>
    [DataContract]
    public class CycleDataRow
    {
        /// <summary>
        /// Null when the member is absent in the file, since no initializer runs on
        /// deserialization.
        /// </summary>
        [DataMember]
        public List<CommandCycleData> CommandCycleDataList { get; set; }

        /// <summary>
        /// AssayStepCycleRunList must reference a CommandCycleRowData instance
        /// So if CommandCycleRowData is used, this attribute should be used
        /// also in cases where a cycle row is used in a custom method context.
        /// 
        /// In cases where it not makes sense to implement a CommandCycleRowData
        /// instance then a specialized row type can be used (e.g. ImmobilizationCycleRow).
        /// 
        /// This list could then contain multiple cyclerows (instances) which is the sum of
        /// several CommandCycleData rows pulled together with respect to certain rules.
        /// </summary>
        [DataMember]
        public List<CycleInstance> CycleInstances { get; set; }
    }

}
