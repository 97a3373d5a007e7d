using System.Xml.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.Parameters
{
    using System;

    /// <summary>
    /// Instance of fitted model parameter with properties
    /// </summary>
    public class FittedParameterItemEntity
    {
        /// <summary>
        /// Gets or sets the name of the fitted model parameter [Rmax, ka, Req, I, …]
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets value of the fitted parameter
        /// </summary>
        public double Value { get; set; }

        /// <summary>
        /// Gets or sets  standard error of the fitted parameter
        /// </summary>
        public double StandardError { get; set; }
    }
}
