using System;
using System.Xml.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// Pairs a parameter identity with the value fitted for it.
    /// </summary>
    public class ParameterEntity
    {
        /// <summary>
        /// Gets or sets corresponding template
        /// </summary>
        public ParameterIdentifierEntity ParameterIdentifierEntity { get; set; }
        /// <summary>
        /// Gets or sets  instance of FittedParameterItem
        /// </summary>
        public FittedParameterItemEntity FittedParameterItemEntity { get; set; }
    }
}
