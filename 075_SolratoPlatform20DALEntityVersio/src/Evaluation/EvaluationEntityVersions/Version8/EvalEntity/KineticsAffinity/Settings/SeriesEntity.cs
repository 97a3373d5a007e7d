using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Class to store presentation state of a series. Computed attributes were affinity KD, etc were removed.
    /// Also Given as MarkerAssignmentEntity as of the new MarkerMode.
    /// </summary>
    public class SeriesEntity
    {
        /// <summary>
        /// Key of the group that formed this series; links it to grouping and markers.
        /// </summary>
        public string GroupKey { get; set; }
        /// <summary>
        /// Purpose of this series, which may differ from the evaluation default.
        /// </summary>
        public KineticsAffinityPurposeDal KineticsAffinityPurpose { get; set; }
        /// <summary>
        /// Shared by reference with any clone.
        /// </summary>
        public SampleCurveCollectionEntity SampleCurves { get; set; }
        /// <summary>
        /// Shared by reference with any clone.
        /// </summary>
        public KineticsAffinityBlankSubtractionSettingsEntity BlankSubtractionSettings { get; set; }

        /// <summary>
        /// The collection of Fits currently evaluated
        /// </summary>
        public List<FitEntity> FitCollection { get; set; }

        /// <summary>
        /// In order to determine for intstance, whether or not to highlight a series in 
        /// charts
        /// </summary>
        public string SelectedKineticsFittingModelIdentifier { get; set; }

        /// <summary>
        /// In order to determine for instance, which affinity calculation, to perform. 
        /// </summary>
        public string SelectedAffinityFittingModelIdentifier { get; set; }

        /// <summary>
        /// Whether the series result was accepted.
        /// </summary>
        public AcceptanceStateDal AcceptanceState { get; set; }

        /// <summary>
        /// Whether the series takes part in the evaluation.
        /// </summary>
        public bool Included { get; set; }

        // No longer nullable since it is part of the markers now
        public AffinityRangeEntity AffinityRange { get; set; }

        // For TCR 1239

        public List<ConstantRmaxEntity> ConstantRmaxCollection { get; set; }


        /// <summary>
        /// Lists are copied so adding or removing items on the clone leaves the source lists alone,
        /// but the items themselves and BlankSubtractionSettings, AffinityRange and SampleCurves are
        /// shared. Throws if FitCollection or ConstantRmaxCollection is null.
        /// </summary>
        public virtual object ShallowClone()
        {
            // Always builds a plain SeriesEntity, so an override is needed to clone a derived
            // type.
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
