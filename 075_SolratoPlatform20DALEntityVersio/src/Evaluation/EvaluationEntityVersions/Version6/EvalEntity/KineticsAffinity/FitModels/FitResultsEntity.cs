/*
 * Holds the result of a fit: a validity flag, a message, missing parameters, chi-squared and the
 * fitted values.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.Parameters;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.FitModels
{
    public class FitResultsEntity
    {
        public bool IsValid { get; set; }
        public FitModelMessageDal Message { get; set; }
        public MissingParametersEntity MissingParameters { get; set; }
        public double Chi2 { get; set; }
        /// <summary>
        /// Lookups in this dictionary depend on how ParameterKeyEntity defines equality and
        /// hashing.
        /// </summary>
        public Dictionary<ParameterKeyEntity, FittedParameterItemEntity> Parameters { get; set; }
    }
}
