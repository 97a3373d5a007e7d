/*
 * Holds a parameter's fit choices and start values as two parallel lists.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Parameters
{
    public class ParameterFitOptionsEntity
    {
        public List<ParameterFitDal> Fit { get; set; }

        public List<string> StartValue { get; set; }

        /// <summary>
        /// ConvertAll with an identity function builds new lists, so adding or removing items in
        /// the clone leaves the original's lists unchanged. Both lists must be non-null.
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
