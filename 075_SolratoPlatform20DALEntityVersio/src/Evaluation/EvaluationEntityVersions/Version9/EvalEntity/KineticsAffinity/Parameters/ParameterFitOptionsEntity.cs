using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// This holds two parallel lists, fit mode and start value, which are presumably indexed alike;
    /// nothing checks that their lengths match.
    /// </summary>
    public class  ParameterFitOptionsEntity
    {
        /// <summary>
        /// Gets or sets list of ParameterFit
        /// </summary>
        public List<ParameterFitDal> Fit { get; set; }
        /// <summary>
        /// Gets or sets list of start values
        /// </summary>
        public List<String> StartValue { get; set; }

        /// <summary>
        /// Create a copy of a  ParameterFitOptions
        /// </summary>
        /// <returns>A new ParameterFitOptions</returns>
        public ParameterFitOptionsEntity Clone()
        {
            // The list copies are new. The elements are enum values and immutable strings, so the
            // clone is independent of the original. It throws if either list is null.
            return new ParameterFitOptionsEntity { Fit = Fit.ConvertAll(fit => fit), StartValue = StartValue.ConvertAll(s => s) };
        }
    }
}
