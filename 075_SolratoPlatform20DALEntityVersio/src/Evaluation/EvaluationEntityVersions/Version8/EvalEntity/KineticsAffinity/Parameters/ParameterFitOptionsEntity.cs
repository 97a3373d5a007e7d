/*
 * Holds a list of fit choices and a list of start value strings for one parameter.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.Parameters
{
    public class ParameterFitOptionsEntity
    {
        public List<ParameterFitDal> Fit { get; set; }
        public List<string> StartValue { get; set; }

        public ParameterFitOptionsEntity Clone()
        {
            // ConvertAll with an identity function builds new lists holding the same elements, so
            // the clone's lists can change apart from the source's; both lists must be non-null.
            return new ParameterFitOptionsEntity
                {
                    Fit = Fit.ConvertAll(fit => fit),
                    StartValue = StartValue.ConvertAll(s => s)
                };
        }
    }
}
