/*
 * Stores the outcome of a fit: a validity flag, a message code, the missing parameter names, the
 * chi-square value and the fitted parameters.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Parameters;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.FitModels
{
    public class FitResultsEntity
    {
        public bool IsValid { get; set; }
        public FitModelMessageDal Message { get; set; }
        public MissingParametersEntity MissingParameters { get; set; }
        public double Chi2 { get; set; }
        /// <summary>
        /// Each entry pairs a parameter identifier with its fitted value and standard error.
        /// </summary>
        public List<ParameterEntity> FittedParameters { get; set; }
    }
}
