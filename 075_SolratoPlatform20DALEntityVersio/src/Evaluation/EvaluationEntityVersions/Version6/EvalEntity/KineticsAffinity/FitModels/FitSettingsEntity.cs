/*
 * Describes a fit model: its identity, purpose, model type, expression, grouping, and both
 * parameter collections.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.FitModels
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
        /// MemberwiseClone copies the strings, the enums and Injection as they are. The two
        /// parameter collections are then replaced by their own clones, so editing the copy's
        /// parameter items leaves the original unchanged.
        /// </summary>
        public FitSettingsEntity Clone()
        {
            var copy = (FitSettingsEntity)MemberwiseClone();
            // Both collections must be non-null, or this line or the next throws
            // NullReferenceException.
            copy.TemplateParameters = TemplateParameters.Clone();
            copy.ReportParameters = ReportParameters.Clone();
            return copy;
        }
    }
}
