/*
 * Holds a list of fit kinds and a list of start value strings, which Clone copies.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.Parameters
{
    public class ParameterFitOptionsEntity
    {
        public List<ParameterFitDal> Fit { get; set; }

        public List<string> StartValue { get; set; }

        public ParameterFitOptionsEntity Clone()
        {
            // ConvertAll with an identity lambda builds new lists of the same elements, so adding
            // or removing entries in the copy leaves the original lists unchanged; a null list
            // throws.
            return new ParameterFitOptionsEntity()
                       {
                           Fit = Fit.ConvertAll(fit => fit),
                           StartValue = StartValue.ConvertAll(s => s)
                       };
        }
    }
}
