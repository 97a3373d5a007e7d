using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// Serialization partner for the ReportParameterItemEntity.
    /// Needs to be manually maintained whenever the data transfer object class ReportParameterItem changes.
    /// </summary>
    public class ReportParameterItemEntity
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Gets or sets the unit.
        /// </summary>
        public string Unit { get; set; }
        
        /// <summary>
        /// Gets or sets the format.
        /// </summary>
        public ParameterFormat Format { get; set; }
        
        /// <summary>
        /// Gets or sets the expression.
        /// </summary>
        public string Expression { get; set; }
        
        /// <summary>
        /// Gets or sets the displayed flag.
        /// </summary>
        public bool Displayed { get; set; }
        
        /// <summary>
        /// Gets or sets the TableDisplayed flag.
        /// </summary>
        public bool TableDisplayed { get; set; }

        /// <summary>Clone</summary>
        /// <returns>A deep copy of this object.</returns>
        public ReportParameterItemEntity Clone()
        {
            // MemberwiseClone is a full copy only while every field is a string, a bool or the
            // ParameterFormat value. If a mutable reference field is added, it has to be cloned
            // explicitly here, the way TemplateParameterItemEntity clones FitOptions.
            return (ReportParameterItemEntity) MemberwiseClone();
        }
    }
}
