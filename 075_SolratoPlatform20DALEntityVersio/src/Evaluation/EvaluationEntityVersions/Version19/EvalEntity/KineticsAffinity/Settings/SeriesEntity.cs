/*
 * Describes one kinetics/affinity series: its group keys, purpose, sample curves, blank
 * subtraction, fits, selected fitting models, acceptance state, affinity range, constant Rmax
 * values and machine learning data. ShallowClone gives a copy whose fit and Rmax lists can gain or
 * lose entries without touching the source, while it shares every other reference.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.MachineLearning;

using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings
{
    public class SeriesEntity
    {
        public string GroupKey { get; set; }
        public string FullGroupKey { get; set; }
        public KineticsAffinityPurposeDal KineticsAffinityPurpose { get; set; }
        public SampleCurveCollectionEntity SampleCurves { get; set; }
        public KineticsAffinityBlankSubtractionSettingsEntity BlankSubtractionSettings { get; set; }
        public List<FitEntity> FitCollection { get; set; }
        public string SelectedKineticsFittingModelIdentifier { get; set; }
        public string SelectedAffinityFittingModelIdentifier { get; set; }
        public AcceptanceStateDal AcceptanceState { get; set; }
        public AffinityRangeEntity AffinityRange { get; set; }
        public List<ConstantRmaxEntity> ConstantRmaxCollection { get; set; }        
        public SeriesMachineLearningEntity MachineLearning { get; set; }

        /// <summary>
        /// Copies all twelve properties. FitCollection and ConstantRmaxCollection get new lists
        /// holding the same element objects, so editing an element still shows in both series. Both
        /// lists must be non-null, or the List constructor throws ArgumentNullException. A new
        /// property must be added here by hand, or clones lose it. Subclasses need an override,
        /// because this method always builds a plain SeriesEntity.
        /// </summary>
        public virtual object ShallowClone()
        {
            return new SeriesEntity
            {
                GroupKey = GroupKey,
                FullGroupKey = FullGroupKey,
                KineticsAffinityPurpose = KineticsAffinityPurpose,
                FitCollection = new List<FitEntity>(FitCollection),
                ConstantRmaxCollection = new List<ConstantRmaxEntity>(ConstantRmaxCollection),
                SelectedAffinityFittingModelIdentifier = SelectedAffinityFittingModelIdentifier,
                SelectedKineticsFittingModelIdentifier = SelectedKineticsFittingModelIdentifier,
                AcceptanceState = AcceptanceState,
                BlankSubtractionSettings = BlankSubtractionSettings,
                AffinityRange = AffinityRange,
                SampleCurves = SampleCurves,
                MachineLearning = MachineLearning
            };
            
        }
    }
}
