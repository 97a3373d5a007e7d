/*
 * Holds a list of fit settings and a list of start-value strings; Clone returns a copy whose lists
 * can be changed on their own.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Parameters
{
    public class ParameterFitOptionsEntity
    {
        public List<ParameterFitDal> Fit { get; set; }
        public List<string> StartValue { get; set; }

        /// <summary>
        /// Both lists must be non-null or ConvertAll throws; the identity lambdas build new lists
        /// with the same elements, so adding or removing items on the copy leaves the source
        /// untouched.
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
