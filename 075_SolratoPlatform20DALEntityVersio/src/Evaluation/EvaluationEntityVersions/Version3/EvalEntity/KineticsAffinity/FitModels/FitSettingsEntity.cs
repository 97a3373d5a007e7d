/*
 * Holds the settings of one fit model: identifying strings, purpose, model type, expression and
 * variable. It also holds the injection it applies to, the grouping mode, and the template and
 * report parameter collections.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.FitModels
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
        /// MemberwiseClone copies every field as is, then both parameter collections are replaced
        /// by their own Clone, so the copy does not share those collection objects. A null
        /// TemplateParameters or ReportParameters throws NullReferenceException.
        /// </summary>
        public FitSettingsEntity Clone()
        {
            var result = (FitSettingsEntity) MemberwiseClone();
            result.TemplateParameters = TemplateParameters.Clone();
            result.ReportParameters = ReportParameters.Clone();
            return result;
        }
    }
}
