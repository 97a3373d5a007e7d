/*
 * Describes one series in a kinetics/affinity evaluation: its group key and purpose, sample
 * curves, blank subtraction and candidate fits. It also holds the selected kinetics and affinity
 * model identifiers, acceptance state, affinity range, constant Rmax values and machine learning
 * data. ShallowClone gives a copy whose two lists can change without touching this series, while
 * the nested objects stay shared.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.MachineLearning;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings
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
        public AffinityRangeEntity AffinityRange { get; set; }
        public List<ConstantRmaxEntity> ConstantRmaxCollection { get; set; }
        public SeriesMachineLearningEntity MachineLearning { get; set; }

        /// <summary>
        /// Only FitCollection and ConstantRmaxCollection get new lists, and those lists hold the
        /// same element objects. BlankSubtractionSettings, AffinityRange, SampleCurves and
        /// MachineLearning are shared, so editing them through the copy also changes this series.
        /// Both lists must be non-null, or the List constructor throws ArgumentNullException. The
        /// method always creates a SeriesEntity, whatever the runtime type of the original.
        /// </summary>
        public virtual object ShallowClone()
        {
            return new SeriesEntity
            {
                GroupKey = GroupKey,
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
