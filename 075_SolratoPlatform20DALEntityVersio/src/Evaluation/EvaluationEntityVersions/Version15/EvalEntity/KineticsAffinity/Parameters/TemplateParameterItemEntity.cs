using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// Serialization partner for the TemplateParameterItemEntity.
    /// Needs to be manually maintained whenever the data transfer object class TemplateParameterItem changes.
    /// </summary>
    public class TemplateParameterItemEntity
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Gets or sets the fit.
        /// </summary>
        public ParameterFitDal Fit { get; set; }
        
        /// <summary>
        /// Gets or sets the positive flag.
        /// </summary>
        public bool Positive { get; set; }
        
        /// <summary>
        /// Gets or sets the ParameterFitOptions.
        /// </summary>
        public ParameterFitOptionsEntity FitOptions { get; set; }
        
        /// <summary>
        /// Gets or sets the MapTo attribute.
        /// </summary>
        public MapParameterTo MapTo { get; set; }
        
        /// <summary>
        /// Gets or sets the start value expression.
        /// </summary>
        public string StartValueExpression { get; set; }
        
        /// <summary>
        /// Gets or sets the format.
        /// </summary>
        public ParameterFormat Format { get; set; }
        
        /// <summary>
        /// Gets or sets the unit.
        /// </summary>
        public string Unit { get; set; }
        
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description { get; set; }
        
        /// <summary>
        /// Gets or sets the injection value.
        /// </summary>
        public ParameterInjection Injection { get; set; }
        
        /// <summary>
        /// Gets or sets the visible flag.
        /// </summary>
        public bool Visible { get; set; }
        
        /// <summary>
        /// Gets or sets the displayed flag.
        /// </summary>
        public bool Displayed { get; set; }
        
        /// <summary>
        /// Gets or sets the table displayed flag.
        /// </summary>
        public bool TableDisplayed { get; set; }

        /// <summary>
        /// Gets or sets the parameter connection name.
        /// </summary>
        public string ConnectedTo { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether the parameter controlls the order.
        /// </summary>
        public bool ControllingOrder { get; set; }

        /// <summary>
        /// Gets or sets the curve displayed flag.
        /// </summary>
        public bool CurveDisplayed { get; set; }

        /// <summary>Clone</summary>
        /// <returns>A deep copy of this object.</returns>
        public TemplateParameterItemEntity Clone()
        {
            // MemberwiseClone copies every field but still shares the FitOptions reference with
            // this object.
            var c = (TemplateParameterItemEntity) MemberwiseClone();
            // FitOptions is replaced with its own copy so the clone does not share the fit and
            // start value lists. A null FitOptions throws a NullReferenceException here. If
            // another mutable reference field is added, it needs the same treatment. The MapTo and
            // Injection types are copied as they stand by MemberwiseClone.
            c.FitOptions = FitOptions.Clone();
            return c;
        }
    }
}
