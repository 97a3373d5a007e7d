using System; 
using System.Collections.Generic; 
using System.Xml.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.Parameters;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.FitModels
{
    /// <summary>
    /// The outcome of one fit. Chi2 and FittedParameters are meaningful only when IsValid is true.
    /// </summary>
    public class FitResultsEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether the result of the fit is valid.
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// Gets or sets the status message of the fit operation.
        /// </summary>
        public FitModelMessageDal Message { get; set; }
        /// <summary>
        /// Gets or sets obtained parameters to be mapped to model parameters
        /// </summary>
        public MissingParametersEntity MissingParameters { get; set; }

        /// <summary>
        /// Gets or sets the chi-squared of the fit.
        /// </summary>
        public double Chi2 { get; set; }

        /// <summary>
        /// Gets or sets the fitted parameters.
        /// </summary>
        public List<ParameterEntity> FittedParameters { get; set; }
    }
}
