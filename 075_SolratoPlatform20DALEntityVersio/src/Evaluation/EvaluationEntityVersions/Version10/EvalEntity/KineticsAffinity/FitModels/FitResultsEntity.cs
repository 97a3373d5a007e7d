/*
 * Holds the outcome of one fit: a validity flag, a message, the parameter names missing from
 * initial values, the Chi2 value and the fitted parameters.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.Parameters;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.FitModels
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
