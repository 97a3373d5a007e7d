/*
 * Describes one series of a kinetics evaluation: its group key and purpose, sample curves, blank
 * subtraction settings, candidate fits, acceptance state, inclusion flag, affinity range and
 * constant Rmax entries. Lists and nested entities are not created here, so each one is null until
 * it is assigned.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Settings
{
    public class SeriesEntity
    {
        public string GroupKey { get; set; }
        public KineticsAffinityPurposeDal KineticsAffinityPurpose { get; set; }
        public SampleCurveCollectionEntity SampleCurves { get; set; }
        public KineticsAffinityBlankSubtractionSettingsEntity BlankSubtractionSettings { get; set; }
        public List<FitEntity> FitCollection { get; set; }
        /// <summary>
        /// Kinetics and affinity keep separate selected model identifiers, so one series can hold a
        /// choice for each.
        /// </summary>
        public string SelectedKineticsFittingModelIdentifier { get; set; }
        public string SelectedAffinityFittingModelIdentifier { get; set; }
        public AcceptanceStateDal AcceptanceState { get; set; }
        public bool Included { get; set; }
        public AffinityRangeEntity AffinityRange { get; set; }
        public List<ConstantRmaxEntity> ConstantRmaxCollection { get; set; }
    }
}
