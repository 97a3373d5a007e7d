using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.FitModels;
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// A report parameter
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class ReportParameterItemEntity
    {
        /// <summary>
        /// The name of the report parameter
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public string Name { get; set; }

        /// <summary>
        /// The unit of the report parameter
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public string Unit { get; set; }

        /// <summary>
        /// The format of the report parameter
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public ParameterFormat Format { get; set; }

        /// <summary>
        /// The calculation expression returning the calculated value
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public string Expression { get; set; }

        /// <summary>
        /// Show this parameter in the result Chart
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public bool Displayed { get; set; }

        /// <summary>
        /// Show this parameter in the results table
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public bool TableDisplayed { get; set; }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public ReportParameterItemEntity Clone()
        {
            // MemberwiseClone copies every field one to one. That is enough here while all members
            // are strings, bools and the Format value. If a mutable reference-type member is added
            // later, it will be shared between the copies unless it is cloned explicitly here.
            return (ReportParameterItemEntity)this.MemberwiseClone();
        }
    }
}
