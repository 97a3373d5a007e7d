/*
 * Describes the settings of one fitting model: its identity and text fields, enum choices, an
 * injection choice, and the template and report parameter collections.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.FitModels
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

        /// <summary>
        /// MemberwiseClone copies every field, and then both parameter collections are replaced by
        /// their own clones, so changing the copy's parameter items leaves the original alone. Both
        /// collections must be non-null, because Clone calls them directly.
        /// </summary>
        public FitSettingsEntity Clone()
        {
            FitSettingsEntity result = (FitSettingsEntity)MemberwiseClone();
            result.TemplateParameters = TemplateParameters.Clone();
            result.ReportParameters = ReportParameters.Clone();
            return result;
        }
    }
}
