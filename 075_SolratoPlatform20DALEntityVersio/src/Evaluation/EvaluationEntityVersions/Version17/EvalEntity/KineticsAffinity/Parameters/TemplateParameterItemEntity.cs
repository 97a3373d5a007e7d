using System;
using System.ComponentModel;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Parameters
{
    public class TemplateParameterItemEntity
    {
        /// <summary>
        /// Name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Is the parameter fit or kept constant at the given value.
        /// </summary>
        public ParameterFitDal Fit { get; set; }

        /// <summary>
        /// Indicates if parameter should be constrained to be positive during calculation.
        /// </summary>
        public bool Positive { get; set; }

        /// <summary>
        /// Contains fitting options for this template.
        /// </summary>
        public ParameterFitOptionsEntity FitOptions { get; set; }

        /// <summary>
        /// Indicates which built in parameter this template is meant to replace.
        /// </summary>
        public MapParameterTo MapTo { get; set; }

        /// <summary>
        /// A starting value for the parameter, if AlwaysEdit=false its value won't change during the fitting process.
        /// </summary>
        public string StartValueExpression { get; set; }

        /// <summary>
        /// Numbers reported will be rounded to that many decimals.
        /// </summary>
        public ParameterFormat Format { get; set; }

        /// <summary>
        /// Unit text shown with the parameter; stored as given, with no check.
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// Description of the parameter presented for example in a tooltip.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Which injection this parameter applies to, stored with the template.
        /// </summary>
        public ParameterInjection Injection { get; set; }

        public bool Visible { get; set; }

        /// <summary>
        /// Indicates if this parameter should be visible in the Template Parameters table or not.
        /// </summary>
        public bool Displayed { get; set; }

        /// <summary>
        /// Indicates if this parameter should be visible in the Injections Parameters table or not.
        /// </summary>
        public bool TableDisplayed { get; set; }

        /// <summary>
        /// Indicates which other parameter this one is linked to
        /// </summary>
        public string ConnectedTo { get; set; }

        /// <summary>
        /// Indicates the controlling order of the parameter's update strategy.
        /// </summary>
        public bool ControllingOrder { get; set; }

        /// <summary>
        /// Indicates if this parameter should be visible in the plot or not.
        /// </summary>
        public bool CurveDisplayed { get; set; }

        /// <summary>
        /// Shallow copy: reference members other than FitOptions stay shared with the original, and
        /// a null FitOptions throws here.
        /// </summary>
        public TemplateParameterItemEntity Clone()
        {
            var clone = (TemplateParameterItemEntity)MemberwiseClone();
            // FitOptions is copied deeply so the clone's fitting options can change without
            // touching the source template.
            clone.FitOptions = this.FitOptions.Clone();
            return clone;
        }
    }
}
