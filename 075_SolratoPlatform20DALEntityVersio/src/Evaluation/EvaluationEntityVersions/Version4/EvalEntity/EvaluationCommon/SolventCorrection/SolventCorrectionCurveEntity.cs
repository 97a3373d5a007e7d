/*
 * One curve in solvent correction, holding a run Guid, channel and cycle, an inclusion flag and an
 * array of excluded point indexes that may be null.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.SolventCorrection
{
    public class SolventCorrectionCurveEntity
    {
        public bool IsIncluded { get; set; }
        public int Cycle { get; set; }
        public int Channel { get; set; }
        public Guid RunGuid { get; set; }
        public int[] ExcludedPointIndexes { get; set; }
    }
}
