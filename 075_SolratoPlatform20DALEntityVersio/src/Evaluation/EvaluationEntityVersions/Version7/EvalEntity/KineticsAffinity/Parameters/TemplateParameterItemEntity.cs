/*
 * One template parameter of a fit model: its name, fit mode, sign constraint, fit options, mapping
 * target, start value expression, format, unit, description, injection and several display flags.
 * ConnectedTo and ControllingOrder are kept as plain data. Clone returns a copy with its own
 * FitOptions, so editing the copy's options leaves the template unchanged.
 */
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.Parameters
{
    [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Entity Class")]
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

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
        public TemplateParameterItemEntity Clone()
        {
            // MemberwiseClone gives the copy every field, but FitOptions would still point at the
            // original's object.
            var clone = (TemplateParameterItemEntity)this.MemberwiseClone();
            // Replaces the shared reference; a null FitOptions throws NullReferenceException here.
            clone.FitOptions = FitOptions.Clone();

            return clone;
        }
    }
}
