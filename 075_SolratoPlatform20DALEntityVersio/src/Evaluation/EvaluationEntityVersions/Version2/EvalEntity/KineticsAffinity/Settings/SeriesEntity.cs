/*
 * Saves everything tied to one series of curves grouped under GroupKey. This covers its purpose,
 * its sample curves, its blank subtraction settings and every fit computed for it. It also records
 * which kinetics and affinity fitting models are selected, whether the series is accepted and
 * included, and its affinity range. Fixed Rmax values are kept per fitting model.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Settings
{
    public class SeriesEntity
    {
        public string GroupKey { get; set; }
        public KineticsAffinityPurposeDal KineticsAffinityPurpose { get; set; }
        public SampleCurveCollectionEntity SampleCurves { get; set; }
        public KineticsAffinityBlankSubtractionSettingsEntity BlankSubtractionSettings{ get; set; }
        public List<FitEntity> FitCollection { get; set; }
        /// <summary>
        /// A model identifier string; the fitting-model identifier in each constant-Rmax entry is a
        /// value of the same kind.
        /// </summary>
        public string SelectedKineticsFittingModelIdentifier { get; set; }
        public string SelectedAffinityFittingModelIdentifier { get; set; }
        public AcceptanceStateDal AcceptanceState { get; set; }
        public bool Included { get; set; }
        public AffinityRangeEntity AffinityRange { get; set; }
        public List<ConstantRmaxEntity> ConstantRmaxCollection { get; set; }
    }
}
