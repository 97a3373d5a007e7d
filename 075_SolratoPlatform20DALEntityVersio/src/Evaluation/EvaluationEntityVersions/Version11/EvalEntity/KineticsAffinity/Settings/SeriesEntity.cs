/*
 * One series within a kinetics evaluation: its group key and purpose, the sample curves, blank
 * subtraction settings, the fits held for it, the chosen kinetics and affinity model identifiers,
 * acceptance state, inclusion flag, affinity range and constant Rmax entries. Each
 * ConstantRmaxEntity names its fitting model by the same kind of identifier string as the two
 * Selected...FittingModelIdentifier properties. ShallowClone is the only method and copies this
 * state into a new series.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Settings
{
    #region Using Directives

    #endregion

    public class SeriesEntity
    {
        #region Properties

        public string GroupKey { get; set; }

        public KineticsAffinityPurposeDal KineticsAffinityPurpose { get; set; }

        /// <summary>
        /// Shared by reference with any clone made by ShallowClone, so editing its CurveList
        /// affects both.
        /// </summary>
        public SampleCurveCollectionEntity SampleCurves { get; set; }

        public KineticsAffinityBlankSubtractionSettingsEntity BlankSubtractionSettings { get; set; }

        public List<FitEntity> FitCollection { get; set; }

        /// <summary>
        /// Held as strings rather than references into FitCollection, so nothing here checks that a
        /// fit with that identifier exists.
        /// </summary>
        public string SelectedKineticsFittingModelIdentifier { get; set; }

        public string SelectedAffinityFittingModelIdentifier { get; set; }

        public AcceptanceStateDal AcceptanceState { get; set; }

        public bool Included { get; set; }

        public AffinityRangeEntity AffinityRange { get; set; }

        /// <summary>
        /// A plain list, so two entries with the same FittingModelIdentifier are not prevented.
        /// </summary>
        public List<ConstantRmaxEntity> ConstantRmaxCollection { get; set; }  

        #endregion

        #region Methods

        /// <summary>
        /// Copies both lists into new List instances, so adding or removing fits or Rmax entries on
        /// the clone leaves the source lists alone; the FitEntity and ConstantRmaxEntity items
        /// themselves, BlankSubtractionSettings, AffinityRange and SampleCurves stay shared with the
        /// source. Throws ArgumentNullException if FitCollection or ConstantRmaxCollection is null.
        /// </summary>
        public virtual object ShallowClone()
        {
            // Returns a SeriesEntity typed as object, so callers must cast. All eleven properties
            // are set in this initializer; a property added to the class stays at its default in
            // clones unless it is added here too. The method is virtual but always builds a plain
            // SeriesEntity, so a derived class has to override it to copy its own members.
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

        #endregion
    }
}
