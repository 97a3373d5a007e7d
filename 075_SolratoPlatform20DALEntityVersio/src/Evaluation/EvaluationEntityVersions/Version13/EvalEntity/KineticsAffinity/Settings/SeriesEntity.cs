/*
 * Describes one series of a kinetics evaluation: its group key and purpose, its sample curves and
 * blank subtraction settings, and its fits. It also holds the identifiers of the selected kinetics
 * and affinity models, its acceptance and inclusion state, its affinity range and its constant
 * Rmax entries. ShallowClone gives a copy with its own top-level lists.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Settings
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
        /// The two lists are new instances holding the same elements, while blank subtraction
        /// settings, affinity range and sample curves stay shared with the original. Throws if
        /// FitCollection or ConstantRmaxCollection is null.
        /// </summary>
        public virtual object ShallowClone()
        {
            // The FitEntity and ConstantRmaxEntity items are shared, so changing a fit's Settings
            // or Results through the copy also changes the original. Only adding or removing list
            // entries stays separate. For example, a source with two fits yields a copy listing
            // those same two objects, and adding a third fit to the copy leaves the source with
            // two.
            return new SeriesEntity
            {
                GroupKey = GroupKey,
                KineticsAffinityPurpose = KineticsAffinityPurpose,
                FitCollection = new List<FitEntity>(FitCollection),
                ConstantRmaxCollection = new List <ConstantRmaxEntity>(ConstantRmaxCollection),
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
