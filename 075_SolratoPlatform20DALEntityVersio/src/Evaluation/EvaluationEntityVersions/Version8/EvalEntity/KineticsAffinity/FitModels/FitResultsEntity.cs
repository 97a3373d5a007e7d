/*
 * Outcome of a fit: a validity flag, a message value, lists of missing parameter names, the Chi2
 * value and the fitted parameters, each linking an identifier to a value and standard error.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.Parameters;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.FitModels
{
    public class FitResultsEntity
    {
        public bool IsValid { get; set; }
        public FitModelMessageDal Message { get; set; }
        public MissingParametersEntity MissingParameters { get; set; }
        public double Chi2 { get; set; }
        public List<ParameterEntity> FittedParameters { get; set; }
    }
}
