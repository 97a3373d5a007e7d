using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// Template Parameter Item Entity. Handles all template parameter information
    /// </summary>
    public class TemplateParameterItemEntity
    {
        /// <summary>
        /// Gets or sets name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets fit.
        /// </summary>
        public ParameterFitDal Fit { get; set; }

        /// <summary>
        /// Gets or sets positive.
        /// </summary>
        public bool Positive { get; set; }

        /// <summary>
        /// Gets or sets fitOptions.
        /// </summary>
        public ParameterFitOptionsEntity FitOptions { get; set; }

        /// <summary>
        /// Gets or sets mapTo.
        /// </summary>
        public MapParameterTo MapTo { get; set; }

        /// <summary>
        /// Gets or sets startValueExpression.
        /// </summary>
        public string StartValueExpression { get; set; }

        /// <summary>
        /// Gets or sets format.
        /// </summary>
        public ParameterFormat Format { get; set; }

        /// <summary>
        /// Gets or sets unit.
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// Gets or sets description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets injection.
        /// </summary>
        public ParameterInjection Injection { get; set; }

        /// <summary>
        /// Gets or sets visible.
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets displayed.
        /// </summary>
        public bool Displayed { get; set; }

        /// <summary>
        /// Gets or sets tableDisplayed.
        /// </summary>
        public bool TableDisplayed { get; set; }

        /// <summary>
        /// Gets or sets connectedTo.
        /// </summary>
        public string ConnectedTo { get; set; }

        /// <summary>
        /// Gets or sets controllingOrder.
        /// </summary>
        public bool ControllingOrder { get; set; }

        /// <summary>
        /// Gets or sets curveDisplayed.
        /// </summary>
        public bool CurveDisplayed { get; set; }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>TemplateParameterItemEntity.</returns>
        public TemplateParameterItemEntity Clone()
        {
            // MemberwiseClone copies every value-type and string member, and copies the Fit,
            // MapTo, Format and Injection references as they are, so the clone shares those
            // objects with this instance.
            var clone = (TemplateParameterItemEntity)MemberwiseClone();
            // Only FitOptions gets its own copy, so changing fit options on the clone leaves this
            // instance alone. A null FitOptions makes this line throw a NullReferenceException.
            clone.FitOptions = FitOptions.Clone();
            return clone;
        }
    }
}
