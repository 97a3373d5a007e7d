using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// One group of curves with its fits, selection and acceptance state.
    /// </summary>
    public class SeriesEntity
    {
        /// <summary>
        /// Granularity may vary with the Kinetics/Affinity Mode.
        /// In KineticsMerge mode a Series may correspond to multiple
        /// analyte-concentrations under constant ligand densitet.
        /// </summary>
        public string GroupKey { get; set; }

        /// <summary>
        /// Tells whether this series is treated as kinetics or affinity.
        /// </summary>
        public KineticsAffinityPurposeDal KineticsAffinityPurpose { get; set; }

        public SampleCurveCollectionEntity SampleCurves { get; set; }

        public KineticsAffinityBlankSubtractionSettingsEntity BlankSubtractionSettings { get; set; }

        // One set of fits applied
        // Same set of controlled parameters
        //
        // May be either 'kinetics' or 'affinity' fitting models.
        public List<FitEntity> FitCollection { get; set; }

        /// <summary>
        /// These name the chosen fit out of FitCollection, one for kinetics and one for affinity.
        /// </summary>
        public string SelectedKineticsFittingModelIdentifier { get; set; }

        public string SelectedAffinityFittingModelIdentifier { get; set; }

        // Approving the selected fit([ISO] rejected/accepted)
        public AcceptanceStateDal AcceptanceState { get; set; }
        /// <summary>
        /// Series with this set to false stay stored but are left out.
        /// </summary>
        public bool Included { get; set; }

        /// <summary>
        /// Entities for settings for affinity range (one entrity for each series)
        /// </summary>
        public AffinityRangeEntity AffinityRange { get; set; }

        /// <summary>
        /// List of ConstantRmax set pr model to use when Rmax is fixed.
        /// </summary>
        /// <value>
        /// The ConstantRmaxCollection.
        /// </value>
        public List<ConstantRmaxEntity> ConstantRmaxCollection { get; set; }

        /// <summary>
        /// New lists are created for FitCollection and ConstantRmaxCollection, but their elements
        /// are shared. SampleCurves, BlankSubtractionSettings and AffinityRange are shared
        /// references. The copy throws if either list is null.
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
                SampleCurves = SampleCurves,
                Included = Included,
                BlankSubtractionSettings = BlankSubtractionSettings,
                AffinityRange = AffinityRange
            };
        }
    }
}
