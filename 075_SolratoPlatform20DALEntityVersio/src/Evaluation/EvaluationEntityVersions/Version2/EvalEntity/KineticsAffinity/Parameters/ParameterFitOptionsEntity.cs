/*
 * Holds a list of fit choices and a list of start value strings for one parameter.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Parameters
{
    public class ParameterFitOptionsEntity
    {
        public List<ParameterFitDal> Fit { get; set; }

        public List<string> StartValue { get; set; }

        /// <summary>
        /// ConvertAll with an identity lambda builds new lists that hold the same elements, so
        /// adding to or removing from the clone's lists leaves the source lists unchanged. Both
        /// lists must be non-null.
        /// </summary>
        public ParameterFitOptionsEntity Clone()
        {
            return new ParameterFitOptionsEntity
            {
                Fit = Fit.ConvertAll(fit => fit),
                StartValue = StartValue.ConvertAll(s => s)
            };
        }
    }
}
