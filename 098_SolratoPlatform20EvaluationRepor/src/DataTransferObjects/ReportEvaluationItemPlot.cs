/*
 * Plot evaluation item that records, as serialized flags, which adjustments are active: blank
 * subtraction, molecular weight, capture ligand and control, plus PlaIsActive and Ec50IsActive.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    [DataContract]
    public class ReportEvaluationItemPlot : ReportEvaluationItemBase
    {
        /// <summary>
        /// Only forwards to the base; every flag starts false until set.
        /// </summary>
        public ReportEvaluationItemPlot(string name, string evaluationItemType, bool isGxPPublishedProcedure)
            : base(name, evaluationItemType, isGxPPublishedProcedure)
        {            
        }

        [DataMember]
        public bool BlankSubtractionIsActive { get; set; }

        [DataMember]
        public bool MolecularWeightAdjustmentIsActive { get; set; }

        [DataMember]
        public bool CaptureLigandAdjustmentIsActive { get; set; }

        [DataMember]
        public bool ControlAdjustmentIsActive { get; set; }

        [DataMember]
        public bool PlaIsActive { get; set; }

        [DataMember]
        public bool Ec50IsActive { get; set; }
    }
}
