using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// Parameter to export as a result table report.
    /// </summary>
    public class ReportParameterItemEntity
    {
        /// <summary>
        /// Name of the parameter, as defined in the fitting model's .gaml file.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Unit of measure of the parameter.
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// The format describes the syntax to use in representing the value as a string, that is, what number
        /// formatting to use.
        /// </summary>
        public ParameterFormat Format { get; set; }

        /// <summary>
        /// Expression to calculate the value. Standard format expressions are not supported.
        /// </summary>
        public string Expression { get; set; }

        /// <summary>
        /// True if the parameter is to be displayed as a chart marker.
        /// </summary>
        public bool Displayed { get; set; }

        /// <summary>
        /// True if the parameter is to be displayed on results page.
        /// </summary>
        public bool TableDisplayed { get; set; }

        /// <summary>
        /// Makes a shallow copy. The strings are immutable, but any reference-type member is shared
        /// with the original.
        /// </summary>
        public ReportParameterItemEntity Clone()
        {
            return (ReportParameterItemEntity)MemberwiseClone();
        }
    }
}
