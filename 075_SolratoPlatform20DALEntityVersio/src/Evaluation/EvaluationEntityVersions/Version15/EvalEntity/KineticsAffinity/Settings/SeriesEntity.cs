using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Serialization partner of the <see cref="SeriesEntity"/> class.
    /// Needs to be manually maintained when the <see cref="SeriesEntity"/> class changes.
    /// Use for serializing / deserializing the Series.
    /// </summary>	
    public class SeriesEntity
    {
        /// <summary>
        /// Gets or sets the group key for this series.
        /// </summary>
        public string GroupKey { get; set; }

        /// <summary>
        /// Gets or sets the purpose for this series.
        /// </summary>
        public KineticsAffinityPurposeDal KineticsAffinityPurpose { get; set; }

        /// <summary>
        /// Gets or sets the sample curves.
        /// </summary>
        public SampleCurveCollectionEntity SampleCurves { get; set; }

        /// <summary>
        /// Gets or sets the settings for the different blank subtraction modes for this series.
        /// </summary>
        public KineticsAffinityBlankSubtractionSettingsEntity BlankSubtractionSettings { get; set; }

        /// <summary>
        /// Gets or sets the fit collection for kinetics, see <see cref="FitEntity"/>.
        /// </summary>
        public List<FitEntity> FitCollection { get; set; }

        /// <summary>
        /// Gets or sets the selected kinetics fitting model identifier.
        /// </summary>
        public string SelectedKineticsFittingModelIdentifier { get; set; }
        
        /// <summary>
        /// Gets or sets the selected affinity fitting model identifier.
        /// </summary>
        public string SelectedAffinityFittingModelIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the AcceptanceState for this Series.
        /// </summary>
        public AcceptanceStateDal AcceptanceState { get; set; }

        /// <summary>
        /// Gets or sets the settings for the AffinityRange for this Series.
        /// </summary>
        public AffinityRangeEntity AffinityRange { get; set; }

        /// <summary>
        /// Gets or sets the collection of ConstantRmax values for this Series.
        /// </summary>
        public List<ConstantRmaxEntity> ConstantRmaxCollection { get; set; }

        /// <summary> Needs to be overridden by inheriting classes</summary>
        /// <returns>New Series's instance </returns>
        public virtual object ShallowClone()
        {
            // The lists of fits and constant Rmax values are copied into new lists, so adding or
            // removing items on the clone leaves this series unchanged; the FitEntity and
            // ConstantRmaxEntity items themselves are shared. Blank subtraction settings, affinity
            // range and sample curves are shared references, so editing them through the clone
            // also changes this series. Both lists must be non-null, because the List constructor
            // throws ArgumentNullException on a null source. A derived class that adds fields has
            // to override this method, or the clone comes back as a plain SeriesEntity without
            // them.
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
                SampleCurves = SampleCurves
            };
        }
    }
}
