/*
 * Template definition of one fit parameter: a fit mode and fit options, a Positive flag, a
 * mapping, a start value expression, a format, a unit, a description, an injection and three
 * visibility flags.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Parameters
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
        /// MemberwiseClone copies all fields, then FitOptions is replaced by its own clone so that
        /// its two lists are not shared. FitOptions must be non-null here. Every other member keeps
        /// what MemberwiseClone copied.
        /// </summary>
        public TemplateParameterItemEntity Clone()
        {
            TemplateParameterItemEntity clone = (TemplateParameterItemEntity) MemberwiseClone();
            clone.FitOptions = FitOptions.Clone();
            return clone;
        }
    }
}
