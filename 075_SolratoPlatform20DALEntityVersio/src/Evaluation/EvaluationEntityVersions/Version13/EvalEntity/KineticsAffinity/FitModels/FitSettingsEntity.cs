/*
 * Describes one fit model: its identity, purpose, model type, expression and variable, plus its
 * template and report parameter collections and its grouping mode. Clone gives a copy whose two
 * parameter collections are separate lists of cloned items. Editing the copy's parameters
 * therefore leaves the original's untouched.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.FitModels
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
            // MemberwiseClone copies strings and enum values as they stand. After that, only the
            // two parameter collections are replaced by their own clones.
            var c = (FitSettingsEntity) MemberwiseClone();
            // Both collections are cloned unconditionally, so Clone throws NullReferenceException
            // if TemplateParameters or ReportParameters is null.
            c.TemplateParameters = TemplateParameters.Clone();
            c.ReportParameters = ReportParameters.Clone();

            return c;

        }
    }
}
