/*
 * A template for one fit parameter: name, fit choice and options, a positivity flag, a mapping, a
 * start value expression, format, unit, description, injection and three visibility flags.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Parameters
{
    public class TemplateParameterItemEntity
    {
        public string Name { get; set; }
        public ParameterFitDal Fit { get; set; }
        public bool Positive { get; set; }
        public ParameterFitOptionsEntity FitOptions { get; set; }
        public MapParameterTo MapTo { get; set; }
        public string StartValueExpression { get; set; }
        public ParameterFormat Format { get; set; }
        public string Unit { get; set; }
        public string Description { get; set; }
        public ParameterInjection Injection { get; set; }
        public bool Visible { get; set; }
        public bool Displayed { get; set; }
        public bool TableDisplayed { get; set; }

        /// <summary>
        /// Copies all fields shallowly, then gives the clone its own FitOptions through
        /// ParameterFitOptionsEntity.Clone, because that object holds mutable lists; a null
        /// FitOptions throws NullReferenceException. MapTo, Format and Injection are left as
        /// MemberwiseClone copied them.
        /// </summary>
        public TemplateParameterItemEntity Clone()
        {
            var clone = (TemplateParameterItemEntity)MemberwiseClone();
            clone.FitOptions = FitOptions.Clone();
            return clone;
        }
    }
}
