/*
 * Holds the fit choices and start values for a parameter, with a Clone that returns new lists.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Parameters
{
    public class ParameterFitOptionsEntity
    {
        public List<FitModels.ParameterFitDal> Fit { get; set; }
        public List<string> StartValue { get; set; }

        public ParameterFitOptionsEntity Clone()
        {
            // The identity lambdas in ConvertAll only copy each list, so the elements stay the
            // same. A null Fit or StartValue makes Clone throw.
            return new ParameterFitOptionsEntity
            {
                Fit = Fit.ConvertAll(fit => fit),
                StartValue = StartValue.ConvertAll(s => s)
            };
        }
    }
}
