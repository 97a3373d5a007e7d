/*
 * Stores a parameter's fit choices and its start-value strings, and Clone makes a copy whose two
 * lists are new.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Parameters
{
    public class ParameterFitOptionsEntity
    {
        public List<Version19.EvalEntity.KineticsAffinity.FitModels.ParameterFitDal> Fit { get; set; }
        public List<string> StartValue { get; set; }

        /// <summary>
        /// Fit and StartValue must be non-null or ConvertAll throws NullReferenceException; the new
        /// lists hold the same elements, which is harmless for the immutable strings.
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
