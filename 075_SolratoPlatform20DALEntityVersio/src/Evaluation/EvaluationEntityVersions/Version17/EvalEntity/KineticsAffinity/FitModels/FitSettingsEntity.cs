/*
 * Definition of a fit model: identity, purpose, model type, expression and variable, injection,
 * grouping mode, and the template and report parameter collections. Clone returns a copy whose
 * parameter collections are separate from the original's.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.FitModels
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
            // MemberwiseClone copies strings, enums and other references as they are; only the two
            // parameter collections below get their own copies.
            var clone = (FitSettingsEntity)this.MemberwiseClone();
            // Throws NullReferenceException if either collection is null.
            clone.TemplateParameters = this.TemplateParameters.Clone();
            clone.ReportParameters = this.ReportParameters.Clone();
            return clone;
        }
    }
}
