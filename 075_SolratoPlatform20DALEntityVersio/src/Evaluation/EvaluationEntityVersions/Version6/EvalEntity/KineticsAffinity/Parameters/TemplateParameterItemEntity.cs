/*
 * Describes one template parameter of a fit: how it is fitted, its options, its mapping, its
 * start-value expression, its format, its unit and its visibility flags.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.Parameters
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
        /// Starts from a shallow copy and then replaces FitOptions with its own clone, so the
        /// copy's fit options can change without touching the original. Other reference-typed
        /// members stay shared.
        /// </summary>
        public TemplateParameterItemEntity Clone()
        {
            var copy = (TemplateParameterItemEntity) MemberwiseClone();
            // FitOptions must be non-null here, or this line throws NullReferenceException.
            copy.FitOptions = FitOptions.Clone();
           
            return copy;
        }
    }
}
