/*
 * Per-parameter fit options, kept as a list of fit settings and a list of start values.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Parameters
{
    public class ParameterFitOptionsEntity
    {
        public List<ParameterFitDal> Fit { get; set; }
        public List<string> StartValue { get; set; }   // string, because this can be a numeric expression!

        /// <summary>
        /// ConvertAll with an identity lambda builds new lists holding the same elements, so adding
        /// or removing entries in the copy leaves the original untouched. Both lists must be
        /// non-null.
        /// </summary>
        public ParameterFitOptionsEntity Clone()
        {
            var result = new ParameterFitOptionsEntity
                         {
                             Fit = Fit.ConvertAll(fit => fit),
                             StartValue = StartValue.ConvertAll(s => s)
                         };
            return result;
        }
    }
}
