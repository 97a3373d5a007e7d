/*
 * Per-parameter fit options held as two lists, Fit values and start value strings. The lists sit
 * side by side, but no code here keeps their lengths equal.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.Parameters
{
    public class ParameterFitOptionsEntity
    {
        public List<ParameterFitDal> Fit { get; set; }

        public List<string> StartValue { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
        public ParameterFitOptionsEntity Clone()
        {
            // ConvertAll with an identity lambda builds new lists of the same elements; either
            // list being null throws NullReferenceException.
            return new ParameterFitOptionsEntity
            {
                Fit = this.Fit.ConvertAll(fit => fit),
                StartValue = this.StartValue.ConvertAll(s => s)
            };
        }
    }
}
