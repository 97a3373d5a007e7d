using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.MachineLearning;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Represents the <see cref="SeriesEntity"/> class.
    /// </summary>
    public class SeriesEntity
    {
        /// <summary>
        /// Gets or sets the group key.
        /// </summary>
        /// <value>The group key.</value>
        public string GroupKey { get; set; }

        /// <summary>
        /// Gets or sets the kinetics affinity purpose.
        /// </summary>
        /// <value>The kinetics affinity purpose.</value>
        public KineticsAffinityPurposeDal KineticsAffinityPurpose { get; set; }

        /// <summary>
        /// Gets or sets the sample curves.
        /// </summary>
        /// <value>The sample curves.</value>
        public SampleCurveCollectionEntity SampleCurves { get; set; }

        /// <summary>
        /// Gets or sets the blank subtraction settings.
        /// </summary>
        /// <value>The blank subtraction settings.</value>
        public KineticsAffinityBlankSubtractionSettingsEntity BlankSubtractionSettings { get; set; }

        /// <summary>
        /// Gets the fit collection.
        /// </summary>
        /// <value>The fit collection.</value>
        public List<FitEntity> FitCollection { get; set; }

        /// <summary>
        /// Gets or sets the kinetics fitting model identifier.
        /// </summary>
        /// <value>The kinetics fitting model identifier.</value>
        public string SelectedKineticsFittingModelIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the affinity fitting model identifier.
        /// </summary>
        /// <value>The affinity curves fitting model identifier.</value>
        public string SelectedAffinityFittingModelIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the acceptance state.
        /// </summary>
        /// <value>The acceptance state.</value>
        public AcceptanceStateDal AcceptanceState { get; set; }

        /// <summary>
        /// Gets or sets the range of this <see cref="SeriesEntity"/>.
        /// </summary>
        /// <value>The range.</value>
        public AffinityRangeEntity AffinityRange { get; set; }

        /// <summary>
        /// Gets or sets the constant Rmax collection of this <see cref="SeriesEntity"/> per fitting model.
        /// </summary>
        /// <value>The constant Rmax collection.</value>
        public List<ConstantRmaxEntity> ConstantRmaxCollection { get; set; }

        /// <summary>
        /// Gets or sets the machine learning of the series.
        /// </summary>
        /// <value>The machine learning.</value>
        public SeriesMachineLearningEntity MachineLearning { get; set; }

        /// <summary>
        /// Gets a shallow copy of this <see cref="SeriesEntity"/>
        /// </summary>
        /// <returns>A shallow instance of this <see cref="SeriesEntity"/>.</returns>
        public virtual object ShallowClone()
        {
            // The result is only partly independent of the original. FitCollection and
            // ConstantRmaxCollection go into new lists, so adding or removing entries on the clone
            // leaves the original's lists unchanged. The FitEntity and ConstantRmaxEntity objects
            // inside those lists are still shared. BlankSubtractionSettings, AffinityRange,
            // SampleCurves and MachineLearning are the same objects as in the original, so
            // changing one of them through the clone also changes it in the original. The List
            // constructor throws ArgumentNullException on a null source, so both collections must
            // be non-null before this is called. ShallowClone is virtual but always builds a
            // SeriesEntity, so a subclass needs its own override to keep its type and extra state.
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
                MachineLearning = MachineLearning,
            };
        }
    }
}
