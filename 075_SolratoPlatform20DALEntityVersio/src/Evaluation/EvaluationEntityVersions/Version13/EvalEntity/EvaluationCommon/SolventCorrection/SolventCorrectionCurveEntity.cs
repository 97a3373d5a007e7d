/*
 * One curve used in solvent correction, identified by run Guid, cycle, flow cell and channel, with
 * an inclusion flag.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Enums;
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SolventCorrection
{
    public class SolventCorrectionCurveEntity
    {
        public bool IsIncluded { get; set; }
        public int Cycle { get; set; }
        public FlowCellTypeDal FlowCell { get; set; }
        public int Channel { get; set; }
        public Guid RunGuid { get; set; }

        /// <summary>
        /// Indexes of the points left out of this curve; the array may be null or empty.
        /// </summary>
        public int[] ExcludedPointIndexes { get; set; }
    }
}
