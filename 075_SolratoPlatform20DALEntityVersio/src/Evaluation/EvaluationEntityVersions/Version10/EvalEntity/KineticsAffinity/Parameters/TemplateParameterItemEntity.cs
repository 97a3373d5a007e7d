/*
 * Describes one parameter of a fit model template: fit kind and options, a Positive flag, a
 * mapping, a start value expression, format, unit, description, injection, a ConnectedTo string
 * and several display flags. Clone copies the object field by field, then gives the copy its own
 * fit options.
 */
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.Parameters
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
        /// performs a clone ensuring that the clone is fully disconnected from the original
        /// </summary>
        public TemplateParameterItemEntity Clone()
        {
            var c = (TemplateParameterItemEntity)this.MemberwiseClone();
            // Without this line the copy and the original would share one FitOptions object, so a
            // change to its lists through one would show in the other; a null FitOptions throws
            // here.
            c.FitOptions = FitOptions.Clone();
            return c;
        }
    }
}
