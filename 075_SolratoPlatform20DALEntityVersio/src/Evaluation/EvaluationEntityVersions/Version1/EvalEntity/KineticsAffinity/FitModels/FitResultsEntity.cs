/*
 * The outcome of one fit: a validity flag, a message, the chi-squared value and the fitted
 * parameters.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Parameters;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.FitModels
{
    public class FitResultsEntity
    {
        public bool IsValid { get; set; }
        public FitModelMessageDal Message { get; set; }
        public double Chi2 { get; set; }
        /// <summary>
        /// Keyed by ParameterKeyEntity, whose Equals and GetHashCode compare Key and ParameterName
        /// by value, so a freshly built key with the same strings finds the entry.
        /// </summary>
        public Dictionary<ParameterKeyEntity, FittedParameterItemEntity> Parameters { get; set; }
    }
}
