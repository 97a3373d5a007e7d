using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.FitModels;
using System.Xml.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// Per-parameter fit template, covering fit mode, start value, display flags and links to other
    /// parameters.
    /// </summary>
    public class TemplateParameterItemEntity
    {
        /// <summary>
        /// Gets or sets name of the parameter
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets fit properties
        /// </summary>
        public ParameterFitDal Fit { get; set; }
        /// <summary>
        /// Gets or sets true if parameter is always positive
        /// </summary>
        public bool Positive { get; set; }
        /// <summary>
        /// Gets or sets fit parameter options
        /// </summary>
        public ParameterFitOptionsEntity FitOptions { get; set; }
        /// <summary>
        /// Gets or sets  parameter enum value
        /// </summary>
        public MapParameterTo MapTo { get; set; }
        /// <summary>
        /// Gets or sets user defined value for start
        /// </summary>
        public string StartValueExpression { get; set; }
        
        /// <summary>
        /// Gets or sets number of decimal
        /// </summary>
        public ParameterFormat Format { get; set; }
        /// <summary>
        /// Gets or sets user defined unit description
        /// </summary>
        public string Unit { get; set; }
        /// <summary>
        /// Gets or sets description
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Gets or sets parameter injection enum value
        /// </summary>
        public ParameterInjection Injection { get; set; }
        /// <summary>
        /// Gets or sets visible state
        /// </summary>
        public bool Visible { get; set; }
        /// <summary>
        /// Gets or sets displayed state
        /// </summary>
        public bool Displayed { get; set; }

        /// <summary>
        /// Gets or sets displayed state of Table view
        /// </summary>
        public bool TableDisplayed { get; set; }

        /// <summary>
        /// Gets or sets id of another parameter to connect to
        /// </summary>
        public string ConnectedTo { get; set; }

        /// <summary>
        /// Gets or sets controlling order flag
        /// </summary>
        public bool ControllingOrder { get; set; }

        /// <summary>
        /// Gets or sets displayed state of Curve view
        /// </summary>
        public bool CurveDisplayed { get; set; }

        /// <summary>
        /// Makes a new instance of template parameter.
        /// </summary>
        /// <returns>New instance of template parameter</returns>
        public TemplateParameterItemEntity Clone()
        {
            // The memberwise copy shares FitOptions and any reference-type Format with the
            // original.
            var c = (TemplateParameterItemEntity)MemberwiseClone();
            // FitOptions is cloned on its own so that the copy's start values and fit modes can
            // change independently. It throws if FitOptions is null.
            c.FitOptions = FitOptions.Clone();
            return c;
        }
    }
}
