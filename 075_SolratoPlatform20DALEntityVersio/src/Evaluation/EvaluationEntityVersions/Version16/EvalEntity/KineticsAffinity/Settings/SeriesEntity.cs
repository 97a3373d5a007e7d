using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// One fitted series: its curves, blank subtraction, candidate fit models and which of them are
    /// selected.
    /// </summary>
    public class SeriesEntity
    {
        /// <summary>
        /// Key of the <see cref="Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveGrouping.CurveGroupEntity"/> in the <see cref="KineticsEntity"/> this series belongs to
        /// </summary>
        public string GroupKey { get; set; }

        /// <summary>
        /// Purpose selection of the series (may be inherited from the <see cref="KineticsEntity"/> this series belongs to)
        /// </summary>
        public KineticsAffinityPurposeDal KineticsAffinityPurpose { get; set; }

        /// <summary>
        /// Collection of the curves this series is based on
        /// </summary>
        public SampleCurveCollectionEntity SampleCurves { get; set; }
        /// <summary>
        /// Held per series, so series in one evaluation can use different blank subtraction.
        /// </summary>
        public KineticsAffinityBlankSubtractionSettingsEntity BlankSubtractionSettings { get; set; }

        /// <summary>
        /// Collection of the fitting models of this series, including all parameters, settings and results
        /// </summary>
        public List<FitEntity> FitCollection { get; set; }
        /// <summary>
        /// Should match a FitSettingsEntity.Identifier in FitCollection; kinetics and affinity
        /// selections are kept apart.
        /// </summary>
        public string SelectedKineticsFittingModelIdentifier { get; set; }
        public string SelectedAffinityFittingModelIdentifier { get; set; }
        public AcceptanceStateDal AcceptanceState { get; set; }
        public AffinityRangeEntity AffinityRange { get; set; }
        /// <summary>
        /// Copied into a new list by ShallowClone, so a null list makes the clone throw.
        /// </summary>
        public List<ConstantRmaxEntity> ConstantRmaxCollection { get; set; }

        /// <summary>
        /// Shallow clone: FitCollection and ConstantRmaxCollection become new lists holding the
        /// same items, while every other reference is shared with the source.
        /// </summary>
        public virtual object ShallowClone()
        {
            // The List constructor throws ArgumentNullException if FitCollection or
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
                BlankSubtractionSettings = BlankSubtractionSettings,
                AffinityRange = AffinityRange,
                SampleCurves = SampleCurves
        };
        }
    }
}
