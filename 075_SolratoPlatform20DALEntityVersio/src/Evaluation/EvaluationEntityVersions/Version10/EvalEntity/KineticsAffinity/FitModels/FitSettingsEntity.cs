/*
 * Describes how a fit model is set up: identity, purpose, model type, expression and variable,
 * injection, grouping mode and two parameter collections. Clone returns a copy whose two parameter
 * collections are rebuilt, so edits to their items do not reach the original.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.FitModels
{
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
            // MemberwiseClone copies every field as it stands; only the two collections are then
            // replaced, and a null collection throws a NullReferenceException here.
            var c = (FitSettingsEntity)MemberwiseClone();
            c.TemplateParameters = TemplateParameters.Clone();
            c.ReportParameters = ReportParameters.Clone();
            return c;
        }
    }
}
