/*
 * Template for one fit parameter: its name, fit mode, positivity flag, fit options, mapping, start
 * value expression, format, unit, description and injection, plus display flags, ConnectedTo and
 * ControllingOrder.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Parameters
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

        /// <summary>
        /// Shallow-copies the item, then replaces FitOptions with its own clone so the copy gets
        /// separate Fit and StartValue lists; FitOptions must be non-null.
        /// TemplateParameterCollectionEntity.Clone calls this for each item.
        /// </summary>
        public TemplateParameterItemEntity Clone()
        {
            var c = (TemplateParameterItemEntity) MemberwiseClone();
            c.FitOptions = FitOptions.Clone();
            return c;
        }
    }
}
