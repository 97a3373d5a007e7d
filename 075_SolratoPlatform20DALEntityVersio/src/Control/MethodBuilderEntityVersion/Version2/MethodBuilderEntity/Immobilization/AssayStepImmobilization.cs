/*
 * Extends AssayStep with the flow cell in use and a flag for one ligand across all channels;
 * FlowCellInUse is a data member backed by a plain field with no checks.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public class AssayStepImmobilization : AssayStep
    {
        #region Members

        private FlowPathSelection _flowCellInUse;

        #endregion

        #region Properties

        [DataMember]
        public FlowPathSelection FlowCellInUse
        {
            get { return _flowCellInUse; }
            set { _flowCellInUse = value; }
        }

        [DataMember]
        public bool SetSameLigandForAllChannels { get; set; }

        #endregion

    }
}
