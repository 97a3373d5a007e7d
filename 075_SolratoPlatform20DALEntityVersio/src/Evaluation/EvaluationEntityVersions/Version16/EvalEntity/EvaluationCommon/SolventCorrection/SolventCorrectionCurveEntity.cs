/*
 * One curve in a solvent correction, located by run Guid, cycle, flow cell and channel. It carries
 * an inclusion flag and an array of the point indexes left out of the curve.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SolventCorrection
{
    public class SolventCorrectionCurveEntity
    {
        public bool IsIncluded { get; set; }
        public int Cycle { get; set; }
        public FlowCellTypeDal FlowCell { get; set; }
        public int Channel { get; set; }
        public Guid RunGuid { get; set; }
        public int[] ExcludedPointIndexes { get; set; }
    }
}
