/*
 * Describes one curve used in solvent correction, located by run Guid, cycle, flow cell and
 * channel. It has an included flag and an array of point indexes to exclude from that curve.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.SolventCorrection
{
    public class SolventCorrectionCurveEntity
    {
        public bool IsIncluded { get; set; }
        public int Cycle { get; set; }
        public FlowCellTypeDal FlowCell { get; set; }
        public int Channel { get; set; }
        public System.Guid RunGuid { get; set; }
        public int[] ExcludedPointIndexes { get; set; }

    }
}
