/*
 * Describes a fit model by its identity, purpose, model type, expression, variable, injection,
 * template and report parameters and grouping mode, and provides a Clone that copies both
 * parameter collections.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.FitModels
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
        /// Starts from a shallow MemberwiseClone, then replaces both parameter collections with
        /// their own clones, so editing the copy's parameter lists leaves this instance unchanged;
        /// if either collection is null, this throws NullReferenceException.
        /// </summary>
        public FitSettingsEntity Clone()
        {
            var clone = (FitSettingsEntity)MemberwiseClone();
            clone.TemplateParameters = TemplateParameters.Clone();
            clone.ReportParameters = ReportParameters.Clone();
            return clone;
        }
    }
}
