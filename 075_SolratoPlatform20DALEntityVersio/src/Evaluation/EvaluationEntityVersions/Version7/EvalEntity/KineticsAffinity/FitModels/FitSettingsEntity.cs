/*
 * Settings of one fit model: identifier, name, purpose, model type, expression text, variable,
 * injection, grouping mode, and the template and report parameter collections. Clone is the only
 * behavior. It produces a copy whose two parameter collections can be changed without touching the
 * original.
 */
#region Using Directives

using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.Settings;

#endregion

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.FitModels
{
    [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Entity Class")]
    public class FitSettingsEntity
    {
        public string Identifier { get; set; }

        public string Name { get; set; }

        public FitPurposeDal FitPurpose { get; set; }

        public string Description { get; set; }

        public ModelTypeDal ModelType { get; set; }

        public string Expression { get; set; }

        public string Variable { get; set; }

        public ParameterInjection Injection { get; set; }

        public TemplateParameterCollectionEntity TemplateParameters { get; set; }

        public ReportParameterCollectionEntity ReportParameters { get; set; }

        public KineticGroupingModeDal GroupingMode { get; set; }

        public FitSettingsEntity Clone()
        {
            // MemberwiseClone copies the value members and the string references; any other
            // reference members stay shared with the original.
            FitSettingsEntity clone = (FitSettingsEntity)this.MemberwiseClone();
            // Both collections must be non-null, or this line or the next throws
            // NullReferenceException; each collection clones its own items.
            clone.TemplateParameters = TemplateParameters.Clone();
            clone.ReportParameters = ReportParameters.Clone();
            return clone;
        }
    }
}
