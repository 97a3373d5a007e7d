using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// A single fitted parameter, with value and standard error.
    /// </summary>
    public class FittedParameterItemEntity
    {
        /// <summary>
        /// Name of parameter
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Value of parameter
        /// </summary>
        public double Value { get; set; }

        /// <summary>
        /// Standard error of parameter.
        /// </summary>
        /// <remarks>NaN if the standard error is unknown.</remarks>
        public double StandardError { get; set; }
    }
    
    #region Fit settings (applied settings)

    /// <summary>
    /// Set of both fit flags and start values.
    /// </summary>
    public class ParameterFitOptionsEntity
    {
        /// <summary>
        /// Fit flags and start values are kept by position, so both lists are expected to line up.
        /// </summary>
        public List<ParameterFitDal> Fit { get; set; }

        public List<string> StartValue { get; set; }

        /// <summary>
        /// Copies both lists. Strings and enum values need no deep copy. A null list throws.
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

    #endregion
}
