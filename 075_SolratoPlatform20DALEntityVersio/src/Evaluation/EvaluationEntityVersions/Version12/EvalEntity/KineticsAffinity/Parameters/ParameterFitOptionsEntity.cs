using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// The settings for template parameter fitting
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class ParameterFitOptionsEntity
    {
        /// <summary>
        /// Which level of fitting to attempt per curve in the calculation
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public List<ParameterFitDal> Fit { get; set; }

        /// <summary>
        /// Start value expression
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public List<string> StartValue { get; set; }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public ParameterFitOptionsEntity Clone()
        {
            // ConvertAll with an identity selector only makes new lists. That yields an
            // independent copy here because the Fit entries are treated as values and strings are
            // immutable. Either list being null throws a NullReferenceException, so both must be
            // set before cloning.
            return new ParameterFitOptionsEntity()
            {
                Fit = Fit.ConvertAll(fit => fit),
                StartValue = StartValue.ConvertAll(s => s)
            };
        }
    }
}
