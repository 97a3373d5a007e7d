/*
 * Defines one template parameter: its fit setting and fit options, positivity, mapping, start
 * value expression, format, unit, description and injection, plus visibility and ordering flags.
 * Clone keeps the fit options of a copy apart from those of the source.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.FitModels;

using ParameterInjection = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.FitModels.ParameterInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Parameters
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
            // MemberwiseClone copies every field, so without the next step the copy would share
            // its FitOptions object, and therefore its Fit and StartValue lists, with the source.
            TemplateParameterItemEntity c = MemberwiseClone() as TemplateParameterItemEntity;
            // FitOptions must be non-null here; Fit, MapTo, Format and Injection stay shared with
            // the source if their types are reference types.
            c.FitOptions = FitOptions.Clone();
            return c;
        }
    }
}
