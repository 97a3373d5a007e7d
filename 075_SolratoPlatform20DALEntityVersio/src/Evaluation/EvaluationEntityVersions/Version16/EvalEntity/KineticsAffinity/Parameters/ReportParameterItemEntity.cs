using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// Contains everything that is needed to clarify which parameter is meant within the evaluation.
    /// Consists of:
    /// <list type="bullet">
    /// <item>
    ///     <term>A global identifier</term>
    ///     <description>A constant string value, referring to one specific parameter. Used internally to make sure a parameter is specified exactly once.</description>
    /// </item>
    /// <item>
    ///     <term>A display name</term>
    ///     <description>A changable string value displayed by the user interface to help identifying the parameter. Should reflect its function within the fitting model, but may be adjusted to user's needs.</description>
    /// </item>
    /// <item>
    ///     <term>A varible name</term>
    ///     <description>A string value that identifies the parameter within the fitting model and analysis expression. May not be changed, because the fitting model will fail to evaluate if this is changed. Should not be displayed by the user interface to avoid confusion.</description>
    /// </item>
    /// </list>
    /// </summary>
    public class ReportParameterItemEntity
    {
        /// <summary>
        /// Name, Unit and Expression are strings, which cannot change in place, so a shallow copy
        /// keeps them independent.
        /// </summary>
        public string Name { get; set; }
        public string Unit { get; set; }
        public ParameterFormat Format { get; set; }
        /// <summary>
        /// Evaluated against the fitting model; a wrong variable name makes the evaluation fail.
        /// </summary>
        public string Expression { get; set; }
        public bool Displayed { get; set; }
        public bool TableDisplayed { get; set; }

        /// <summary>
        /// Memberwise copy: value fields are copied and reference fields are shared.
        /// </summary>
        public ReportParameterItemEntity Clone()
        {
            return (ReportParameterItemEntity)MemberwiseClone();
        }
    }
}
