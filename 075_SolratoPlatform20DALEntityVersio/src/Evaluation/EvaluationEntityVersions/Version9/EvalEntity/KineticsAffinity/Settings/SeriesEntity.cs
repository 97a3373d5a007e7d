using System; 
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.FitModels;
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// One group of sample curves together with its fits, model choice, acceptance state and
    /// blank-subtraction settings.
    /// </summary>
    public class SeriesEntity
    {
        /// <summary>
        /// This is the key the series was grouped under, and it is how one series is matched to
        /// another.
        /// </summary>
        public string GroupKey { get; set; }

        /// <summary>
        /// Gets or sets the purpose of the series (kinetics or affinity).
        /// </summary>
        public KineticsAffinityPurposeDal KineticsAffinityPurpose { get; set; }

        /// <summary>
        /// Gets or sets the collection of sample curves that are fitted.
        /// </summary>
        public SampleCurveCollectionEntity SampleCurves { get; set; }

        /// <summary>
        /// Gets or sets the blank subtraction settings that are relevant for the series.
        /// </summary>
        public KineticsAffinityBlankSubtractionSettingsEntity BlankSubtractionSettings { get; set; }

        /// <summary>
        /// Gets or sets the collection of fits that is fitted to the collection of curves.
        /// </summary>
        public List<FitEntity> FitCollection { get; set; }

        /// <summary>
        /// Gets or sets the selected model for kinetics fit to the collection of curves.
        /// </summary>
        public string SelectedKineticsFittingModelIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the selected model for affinity fit to the collection of curves.
        /// </summary>
        public string SelectedAffinityFittingModelIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the acceptance state of the curve collection.
        /// </summary>
        public AcceptanceStateDal AcceptanceState { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the series is included in the plotting and statistics.
        /// </summary>
        public bool Included { get; set; }

        /// <summary>
        /// Gets or sets the affinity range.
        /// </summary>
        public AffinityRangeEntity AffinityRange { get; set; }

        /// <summary>
        /// Gets or sets a collection of constant R-max settings (one for each sample curve) per fitted model identifier.
        /// </summary>
        public List<ConstantRmaxEntity> ConstantRmaxCollection { get; set; }

        /// <summary>
        /// Performs a shallow clone of the series entity, i.e. a new series entity is created but with shared references to shared entities.
        /// </summary>
        /// <returns>a new series entity that has shared references to shared entities</returns>
        public virtual object ShallowClone()
        {
            // Only the two lists are copied, and their elements stay shared. Every other reference
            // is shared outright, SampleCurves included. This throws if FitCollection or
            // ConstantRmaxCollection is null.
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
