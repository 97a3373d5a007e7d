/*
 * Pairs the settings of one fit with its results; both stay null until assigned.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.FitModels
{
    public class FitEntity
    {
        public FitSettingsEntity Settings { get; set; }
        public FitResultsEntity Results { get; set; }
    }
}
