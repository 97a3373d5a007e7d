/*
 * Describes one series of a kinetics and affinity evaluation. It holds the group key and purpose,
 * sample curves, blank subtraction, fits, the chosen kinetics and affinity models, acceptance,
 * affinity range and constant Rmax values. ShallowClone copies it so the two list collections can
 * be edited without touching the source.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Settings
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
        public AffinityRangeEntity AffinityRange { get; set; }
        public List<ConstantRmaxEntity> ConstantRmaxCollection { get; set; }

        /// <summary>
        /// New lists are built for FitCollection and ConstantRmaxCollection, so adding or removing
        /// entries is independent. The FitEntity and ConstantRmaxEntity objects inside, and
        /// SampleCurves, BlankSubtractionSettings and AffinityRange, stay shared, so changing one
        /// changes both series. Both lists must be non-null or the List constructor throws
        /// ArgumentNullException. The method is virtual but always builds a SeriesEntity, so a
        /// subclass must override it to keep its type and fields.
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
                BlankSubtractionSettings = BlankSubtractionSettings, 
                AffinityRange = AffinityRange,
                SampleCurves = SampleCurves
            };
        }
    }
}
