/*
 * Describes a fit model by name, purpose, model type, expression, variable, injection and grouping
 * mode, plus two parameter collections. Clone returns a copy whose parameter collections are
 * separate from the source's.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.FitModels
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
            // MemberwiseClone copies every property as is, including Injection; only the two
            // collections are then replaced by their own clones, so editing a copied parameter
            // list leaves the source untouched.
            FitSettingsEntity c = (FitSettingsEntity) MemberwiseClone();
            // Both collections must be set before Clone, since each is cloned through a call on it
            // and a null one throws.
            c.TemplateParameters = TemplateParameters.Clone();
            c.ReportParameters = ReportParameters.Clone();
            return c;
        }
    }
}
