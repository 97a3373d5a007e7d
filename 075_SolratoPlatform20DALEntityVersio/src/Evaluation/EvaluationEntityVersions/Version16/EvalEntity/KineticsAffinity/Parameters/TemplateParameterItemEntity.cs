using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// Describes all meta data for a parameter.
    /// </summary>
    public class TemplateParameterItemEntity
    {
        /// <summary>
        /// An evaluation-wide unique identifier for this parameter.
        /// Must be preserved throughout any modification.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Determines whether the non-linear regression may fit a value for this parameter.
        /// </summary>
        public ParameterFitDal Fit { get; set; }

        /// <summary>
        /// Controls whether the parameter is allowed to become negative.
        /// </summary>
        public bool Positive { get; set; }

        /// <summary>
        /// Describes how (or whether) to bring the parameter into the range-restricted region.
        /// </summary>
        public ParameterFitOptionsEntity FitOptions { get; set; }

        /// <summary>
        /// Describes how the parameter influences a global fit.
        /// </summary>
        public MapParameterTo MapTo { get; set; }

        /// <summary>
        /// An evaluation expression that generates a value for a parameter initialization.
        /// This is either null (which means to use an arbitrary, automatically generated value),
        /// or a constant C#-style value constant (like "1", "1.0", or "1f"), or a reference to a response item,
        /// plus possibly an extra factor (like "R_100", "R_Sat/100", or "Min(C_Max, 100*R_Sat)").
        /// Check the specification before changing this.
        /// </summary>
        public string StartValueExpression { get; set; }

        /// <summary>
        /// Used to identify the type of the parameter. The numbers are used as indizes into lookup tables.
        /// Check the specification before changing this.
        /// </summary>
        public ParameterFormat Format { get; set; }

        /// <summary>
        /// A string to be prepended to each parameter value when it is displayed.
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// A string to be displayed as a tooltip.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Defines which injection variable this parameter is related to.
        /// Parameters that are not related to any injection variable must be at earlier
        /// indexes of the array than all parameters that are related to any injection variable.
        /// </summary>
        public ParameterInjection Injection { get; set; }

        /// <summary>
        /// Whether or not this parameter appears in the GUI.
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// Whether or not this parameter is included in reports.
        /// </summary>
        public bool Displayed { get; set; }

        /// <summary>
        /// Whether or not this parameter is include in reports with other series.
        /// </summary>
        public bool TableDisplayed { get; set; }

        /// <summary>
        /// The name of the parameter to which this parameter is connected, if different from this parameter.
        /// This leads to the sharing of one linear parameter and one value parameter calculated from both.
        /// </summary>
        public string ConnectedTo { get; set; }

        /// <summary>
        /// Whether a parameter may be used for another parameter's start value expression.
        /// Referencing back is not allowed, including connected parameters.
        /// </summary>
        public bool ControllingOrder { get; set; }

        /// <summary>
        /// Defines if the fit should be drawn into the sensorgram overlay
        /// </summary>
        public bool CurveDisplayed { get; set; }

        /// <summary>
        /// Memberwise copy, then FitOptions cloned so the two objects do not share its lists.
        /// </summary>
        public TemplateParameterItemEntity Clone()
        {
            var c = (TemplateParameterItemEntity)MemberwiseClone();
            // Throws NullReferenceException if FitOptions is null; all other reference members
            // stay shared.
            c.FitOptions = FitOptions.Clone();
            return c;
        }
    }
}
