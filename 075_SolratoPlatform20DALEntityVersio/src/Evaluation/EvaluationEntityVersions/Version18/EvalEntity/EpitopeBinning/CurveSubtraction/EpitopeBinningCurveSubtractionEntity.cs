/*
 * Pairs the general curve subtraction settings with the blank injection chosen for epitope
 * binning. Both properties keep public setters so serialization can fill them.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EpitopeBinning.CurveSubtraction
{
    public class EpitopeBinningCurveSubtractionEntity
    {
        // SETTABLE is needed for serialization
        public CurveSubtractionEntity CurveSubtraction { get; set; }
        // SETTABLE is needed for serialization
        public BlankInjectionEntity BlankInjection { get; set; }
    }
}
