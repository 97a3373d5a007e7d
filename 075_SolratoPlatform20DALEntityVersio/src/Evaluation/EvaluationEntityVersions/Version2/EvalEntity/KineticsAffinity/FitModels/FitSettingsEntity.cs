/*
 * Settings for one fit model: identity, name, purpose, description, model type, expression,
 * variable, injection, the template and report parameter collections, and the grouping mode.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.FitModels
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

        public TemplateParameterCollectionEntity  TemplateParameters { get; set; }

        public ReportParameterCollectionEntity ReportParameters { get; set; }

        public KineticGroupingModeDal GroupingMode { get; set; }

        /// <summary>
        /// MemberwiseClone copies every field first. The two parameter collections are then swapped
        /// for their own clones, so editing a clone's parameters leaves the source unchanged. Both
        /// collections must be non-null, or Clone throws NullReferenceException.
        /// </summary>
        public FitSettingsEntity Clone()
        {
            FitSettingsEntity clone = (FitSettingsEntity)MemberwiseClone();
            clone.TemplateParameters = TemplateParameters.Clone();
            clone.ReportParameters = ReportParameters.Clone();
            return clone;
        }
    }
}
