using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.FitModels;
using System;
using System.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// A resulting parameter from a function fit
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class FittedParameterItemEntity
    {
        /// <summary>
        /// The name of the fitting parameter
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public string Name { get; set; }

        /// <summary>
        /// The fitted value
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public double Value { get; set; }

        /// <summary>
        /// The fitted standard error value
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public double StandardError { get; set; }
    }

    /// <summary>
    /// The parameter identifier
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class ParameterEntity
    {
        /// <summary>
        /// The parameter identifier
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public ParameterIdentifierEntity ParameterIdentifierEntity { get; set; }

        /// <summary>
        /// The fitted parameter item
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public FittedParameterItemEntity FittedParameterItemEntity { get; set; }
    }
}
