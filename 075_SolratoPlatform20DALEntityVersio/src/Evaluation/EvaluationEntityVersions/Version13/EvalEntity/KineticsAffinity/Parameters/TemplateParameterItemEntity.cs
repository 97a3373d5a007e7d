/*
 * Describes one template parameter of a fit model: how it is fitted and whether it must be
 * positive, its fit options and start value expression, and its mapping target. It also holds its
 * format, unit, description and injection, what it is connected to, and visibility, display,
 * table, curve and order-controlling flags.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Parameters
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
        public string ConnectedTo { get; set; }
        public bool ControllingOrder { get; set; }
        public bool CurveDisplayed { get; set; }

        public TemplateParameterItemEntity Clone()
        {
            // MemberwiseClone copies every field, and FitOptions is the only member then replaced,
            // so its two lists are not shared with the source. Any other reference-type member
            // stays shared. Clone throws if FitOptions is null.
            var c = (TemplateParameterItemEntity) MemberwiseClone();
            c.FitOptions = FitOptions.Clone();
            return c;
        }


    }
}
