using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// KineticsAffinity series
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class SeriesEntity
    {
        #region public members

        /// <summary>
        /// Gets or sets the unique key of this Kinetics series
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public string GroupKey { get; set; }

        /// <summary>
        /// Gets or sets Purpose of this Kinetics series
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public KineticsAffinityPurposeDal KineticsAffinityPurpose { get; set; }

        /// <summary>
        /// Gets or sets the SampleCurveCollection of this Kinetics series
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public SampleCurveCollectionEntity SampleCurves { get; set; }

        /// <summary>
        /// Gets or sets the settings for blank subtraction for this Kinetics series
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public KineticsAffinityBlankSubtractionSettingsEntity BlankSubtractionSettings { get; set; }

        /// <summary>
        /// Gets or sets the FitCollection of this KineticsAffinity series
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public List<FitEntity> FitCollection { get; set; }

        /// <summary>
        /// SelectedKineticsFittingModel Identifier
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public string SelectedKineticsFittingModelIdentifier { get; set; }

        /// <summary>
        /// SelectedAffinityFittingModel Identifier
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public string SelectedAffinityFittingModelIdentifier { get; set; }

        /// <summary>
        /// Series AcceptanceState
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public AcceptanceStateDal AcceptanceState { get; set; }
        
        /// <summary>
        /// Set if curve is included in analysis or not
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public bool Included { get; set; }

        /// <summary>
        /// The settings used for determining affinity range(for the kinetics curve fit) for this Kinetics series
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public AffinityRangeEntity AffinityRange { get; set; }

        /// <summary>
        /// The constant Rmax parameter collection
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public List<ConstantRmaxEntity> ConstantRmaxCollection { get; set; }

        #endregion

        #region Clone

        /// <summary>
        /// Create a shallow clone of the instance
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public virtual object ShallowClone()
        {
            // Shallow copy: the fit and constant Rmax lists are new List instances, so adding or
            // removing entries on the clone leaves this series' lists untouched, but the FitEntity
            // and ConstantRmaxEntity objects inside are the same references in both.
            // BlankSubtractionSettings, AffinityRange and SampleCurves are shared outright, so
            // editing them through the clone changes this instance too. The List constructor
            // throws ArgumentNullException when FitCollection or ConstantRmaxCollection is null, so
            // both must be set before cloning.
            return new SeriesEntity()
            {
                GroupKey = this.GroupKey,
                KineticsAffinityPurpose = this.KineticsAffinityPurpose,
                FitCollection = new List<FitEntity>(this.FitCollection),
                ConstantRmaxCollection = new List<ConstantRmaxEntity>(this.ConstantRmaxCollection),
                SelectedAffinityFittingModelIdentifier = this.SelectedAffinityFittingModelIdentifier,
                SelectedKineticsFittingModelIdentifier = this.SelectedKineticsFittingModelIdentifier,
                AcceptanceState = this.AcceptanceState,
                Included = this.Included,
                BlankSubtractionSettings = this.BlankSubtractionSettings, 
                AffinityRange = this.AffinityRange,
                SampleCurves = this.SampleCurves
            };
        }

        #endregion
    }
}
