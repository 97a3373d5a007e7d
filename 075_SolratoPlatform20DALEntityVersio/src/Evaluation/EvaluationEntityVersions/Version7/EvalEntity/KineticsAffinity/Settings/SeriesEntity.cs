/*
 * One series of a kinetics/affinity evaluation, grouped by GroupKey. It holds the purpose, sample
 * curves, blank subtraction settings, fit list, identifiers of the selected kinetics and affinity
 * models, acceptance state, inclusion flag, affinity range and constant Rmax list. ShallowClone
 * makes a new series whose two lists can be grown or shrunk separately while their elements stay
 * shared.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.Settings
{
    [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Entity Class")]
    public class SeriesEntity
    {
        public string GroupKey { get; set; }

        public KineticsAffinityPurposeDal KineticsAffinityPurpose { get; set; }

        public SampleCurveCollectionEntity SampleCurves { get; set; }

        public KineticsAffinityBlankSubtractionSettingsEntity BlankSubtractionSettings { get; set; }

        public List<FitEntity> FitCollection { get; set; }

        /// <summary>
        /// Plain strings; no code in this class checks them against the identifiers in
        /// FitCollection.
        /// </summary>
        public string SelectedKineticsFittingModelIdentifier { get; set; }

        public string SelectedAffinityFittingModelIdentifier { get; set; }

        public AcceptanceStateDal  AcceptanceState { get; set; }

        public bool Included { get; set; }

        public AffinityRangeEntity AffinityRange { get; set; }

        public List<ConstantRmaxEntity> ConstantRmaxCollection { get; set; }

        /// <summary>
        /// The two lists are new instances, but their items are shared with this instance.
        /// BlankSubtractionSettings, AffinityRange and SampleCurves are shared references as well.
        /// A null FitCollection or ConstantRmaxCollection makes the List constructor throw
        /// ArgumentNullException.
        /// </summary>
        public virtual object ShallowClone()
        {
            // Sets every one of the eleven properties. Removing a fit from the clone's
            // FitCollection leaves the original's list intact, but changing a FitEntity's Settings
            // shows through both. The base version always creates a SeriesEntity, even when called
            // on a derived instance.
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
