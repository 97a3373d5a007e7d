/*
 * Outcome of a fit: a validity flag, a message, the parameters reported missing, the Chi2 value
 * and the fitted parameters. Each fitted parameter pairs an identifier with a value and a standard
 * error.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Parameters;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.FitModels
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
