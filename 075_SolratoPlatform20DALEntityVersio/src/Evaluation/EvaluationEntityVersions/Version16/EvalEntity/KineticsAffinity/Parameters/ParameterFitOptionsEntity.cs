/*
 * Holds a parameter's fit options as a list of fit modes and a list of start-value strings.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Parameters
{
    public class ParameterFitOptionsEntity
    {
        public List<ParameterFitDal> Fit { get; set; }

        public List<string> StartValue { get; set; }

        /// <summary>
        /// ConvertAll with an identity selector builds new lists. Adding or removing items in the
        /// copy therefore leaves the source lists unchanged, but the elements themselves are not
        /// cloned. A null Fit or StartValue throws.
        /// </summary>
        public ParameterFitOptionsEntity Clone()
        {
            return new ParameterFitOptionsEntity()
            {
                Fit = Fit.ConvertAll(fit => fit),
                StartValue = StartValue.ConvertAll(s => s)
            };
        }
    }
}
