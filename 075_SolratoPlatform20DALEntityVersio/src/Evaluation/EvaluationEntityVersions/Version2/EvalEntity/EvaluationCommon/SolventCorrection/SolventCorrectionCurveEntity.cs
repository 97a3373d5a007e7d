/*
 * One solvent correction curve, found by run Guid, cycle and channel, with an inclusion flag and
 * the indexes of the points left out.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SolventCorrection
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
