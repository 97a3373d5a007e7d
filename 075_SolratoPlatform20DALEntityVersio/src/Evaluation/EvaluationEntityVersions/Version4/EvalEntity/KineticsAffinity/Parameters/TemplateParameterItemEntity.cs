using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// Entry in a collection of parameters to take part in a curve fit.
    /// </summary>
    public class TemplateParameterItemEntity
    {
        /// <summary>
        /// Name of the parameter, as defined in the fitting model's .gaml file.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// What fitting settings apply for this parameter: Fit, Explicit, Variable. Explicit means
        /// that the specified start value is to be used, which makes the parameter excluded from the fit.
        /// </summary>
        public ParameterFitDal Fit { get; set; }

        /// <summary>
        /// True if the parameter is known to be positive.
        /// </summary>
        public bool Positive { get; set; }

        /// <summary>
        /// Start value and stability filter settings.
        /// </summary>
        public ParameterFitOptionsEntity FitOptions { get; set; }

        /// <summary>
        /// What variables on the general parameter tab the parameter is to be connected to
        /// (if not None).
        /// </summary>
        public MapParameterTo MapTo { get; set; }

        /// <summary>
        /// Expression to calculate the start value. Standard format expressions are not supported.
        /// </summary>
        public string StartValueExpression { get; set; }

        /// <summary>
        /// The format describes the syntax to use in representing the value as a string, that is, what number
        /// formatting to use.
        /// </summary>
        public ParameterFormat Format { get; set; }

        /// <summary>
        /// Unit of measure of the parameter.
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// A plain text description of the parameter.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Defines which injection is to be used: the context's, an injection chosen on the injections tab, or the
        /// chosen injection negated.
        /// </summary>
        public ParameterInjection Injection { get; set; }

        /// <summary>
        /// True if the parameter is to be shown in the template parameter grid.
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// True if the parameter is to be displayed as a chart marker.
        /// </summary>
        public bool Displayed { get; set; }

        /// <summary>
        /// True if the parameter is to be displayed on results page.
        /// </summary>
        public bool TableDisplayed { get; set; }

        /// <summary>
        /// MemberwiseClone copies references only. FitOptions is cloned again so the copy does not
        /// share start values with the original. A null FitOptions throws.
        /// </summary>
        public TemplateParameterItemEntity Clone()
        {
            TemplateParameterItemEntity result = (TemplateParameterItemEntity)MemberwiseClone();
            result.FitOptions = FitOptions.Clone();
            return result;
        }
    }
}
