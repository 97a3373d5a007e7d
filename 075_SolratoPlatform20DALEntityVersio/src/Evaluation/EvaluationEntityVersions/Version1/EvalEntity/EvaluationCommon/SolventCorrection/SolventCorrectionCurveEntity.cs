/*
 * Identifies one solvent correction curve by run, cycle and channel, flags whether it is included,
 * and lists the indexes of points excluded from it.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.SolventCorrection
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
