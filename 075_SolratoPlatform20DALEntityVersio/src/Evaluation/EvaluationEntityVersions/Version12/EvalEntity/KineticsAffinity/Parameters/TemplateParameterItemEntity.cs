using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.FitModels;
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// Single template parameter
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class TemplateParameterItemEntity
    {
        /// <summary>
        /// The name of the template parameter
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public string Name { get; set; }

        /// <summary>
        /// Default fitting status
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public ParameterFitDal Fit { get; set; }

        /// <summary>
        /// Force template parameter value to be positive
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public bool Positive { get; set; }

        /// <summary>
        /// Settings for template parameter fitting
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public ParameterFitOptionsEntity FitOptions { get; set; }

        /// <summary>
        /// The kind of parameter that this Template parameter is to be mapped to in analysis solution
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public MapParameterTo MapTo { get; set; }

        /// <summary>
        /// Expression used to define start value
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public string StartValueExpression { get; set; }

        /// <summary>
        /// Format of parameter : Not(AffinityParameter) , Fixed or Auto
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public ParameterFormat Format { get; set; }

        /// <summary>
        /// Unit for this parameter (Only set for Format :Fix)
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public string Unit { get; set; }

        /// <summary>
        /// Description for this parameter
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public string Description { get; set; }

        /// <summary>
        /// Not used for  [Fit Rmax local] or [Fit Rmax global] template parameters.
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public ParameterInjection Injection { get; set; }

        /// <summary>
        /// by default it will be invisible in the idEditor if check false
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public bool Visible { get; set; }

        /// <summary>
        /// This parameter will show in the Report-Chart tab if Displayed == True and shown in: Report- Result table
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public bool Displayed { get; set; }

        /// <summary>
        /// This parameter will show in the Report- Result table if TableDisplayed = True
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public bool TableDisplayed { get; set; }

        /// <summary>
        /// The kind of parameter that this Template parameter is to be mapped to in analysis solution
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public string ConnectedTo { get; set; }

        /// <remarks>Added in version 12.0</remarks>
        public bool ControllingOrder { get; set; }

        /// <remarks>Added in version 12.0</remarks>
        public bool CurveDisplayed { get; set; }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public TemplateParameterItemEntity Clone()
        {
            // MemberwiseClone shares every reference field with the original, so FitOptions is
            // replaced right after with its own copy. Without that, editing fit options on the
            // clone would also change the original.
            TemplateParameterItemEntity c = (TemplateParameterItemEntity)this.MemberwiseClone();
            // Throws a NullReferenceException if FitOptions is null, so a template parameter must
            // carry fit options before it is cloned.
            c.FitOptions = this.FitOptions.Clone();

            return c;
        }


    }
}
