/*
 * One kinetics/affinity series: a group key and purpose, its sample curves, blank subtraction
 * settings, fitted models, acceptance state, inclusion flag, affinity range and constant Rmax
 * entries.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Settings
{
    public class SeriesEntity
    {
        public string GroupKey { get; set; }
        public KineticsAffinityPurposeDal KineticsAffinityPurpose { get; set; }
         public SampleCurveCollectionEntity SampleCurves { get; set; } 
        public KineticsAffinityBlankSubtractionSettingsEntity BlankSubtractionSettings { get; set; }
        /// <summary>
        /// No constructor creates these lists, so FitCollection and ConstantRmaxCollection are null
        /// until assigned.
        /// </summary>
        public List<FitEntity> FitCollection { get; set; }
        /// <summary>
        /// The selected model identifiers are plain strings; nothing in this class checks that
        /// either one matches the Settings.Identifier of an entry in FitCollection.
        /// </summary>
        public string SelectedKineticsFittingModelIdentifier { get; set; }
        public string SelectedAffinityFittingModelIdentifier { get; set; }
        public AcceptanceStateDal AcceptanceState { get; set; }
        public bool Included { get; set; }
        public AffinityRangeEntity AffinityRange { get; set; }
        public List<ConstantRmaxEntity> ConstantRmaxCollection { get; set; }
    }
}
