/*
 * Holds one kinetics or affinity series: group key and purpose, sample curves, blank subtraction
 * settings, fits, the identifiers of the selected kinetics and affinity models, acceptance state,
 * inclusion flag, affinity range and constant Rmax entries. ShallowClone builds a new series that
 * shares most references with the original.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.Settings
{
    public class SeriesEntity
    {
        public string GroupKey { get; set; }
        public KineticsAffinityPurposeDal KineticsAffinityPurpose { get; set; }
        public SampleCurveCollectionEntity SampleCurves { get; set; }
        public KineticsAffinityBlankSubtractionSettingsEntity BlankSubtractionSettings { get; set; }
        public List<FitEntity> FitCollection { get; set; }
        public string SelectedKineticsFittingModelIdentifier { get; set; }
        public string SelectedAffinityFittingModelIdentifier { get; set; }
        public AcceptanceStateDal AcceptanceState { get; set; }
        public bool Included { get; set; }
        public AffinityRangeEntity AffinityRange { get; set; }
        public List<ConstantRmaxEntity> ConstantRmaxCollection { get; set; }

        /// <summary>
        /// The method is virtual and returns object, so a subclass can return its own copy and
        /// callers must cast the result.
        /// </summary>
        public virtual object ShallowClone()
        {
            // Only FitCollection and ConstantRmaxCollection get new lists, and those still hold
            // the same FitEntity and ConstantRmaxEntity objects; SampleCurves,
            // BlankSubtractionSettings and AffinityRange are shared, so editing them through the
            // copy changes the original too. A null FitCollection or ConstantRmaxCollection makes
            // the List constructor throw an ArgumentNullException.
            return new SeriesEntity
                {
                    GroupKey = GroupKey,
                    KineticsAffinityPurpose = KineticsAffinityPurpose,
                    FitCollection = new List<FitEntity>(FitCollection),
                    ConstantRmaxCollection = new List<ConstantRmaxEntity>(ConstantRmaxCollection),
                    SelectedAffinityFittingModelIdentifier = SelectedAffinityFittingModelIdentifier,
                    SelectedKineticsFittingModelIdentifier = SelectedKineticsFittingModelIdentifier,
                    AcceptanceState = AcceptanceState,
                    Included = Included,
                    BlankSubtractionSettings = BlankSubtractionSettings,
                    AffinityRange = AffinityRange,
                    SampleCurves = SampleCurves
                };
        }
    }
}
