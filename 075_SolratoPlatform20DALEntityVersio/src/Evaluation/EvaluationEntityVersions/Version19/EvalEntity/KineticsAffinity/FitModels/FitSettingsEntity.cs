/*
 * Definition of a fit model, holding identity, name, description, purpose, model type, expression
 * and variable, injection, template and report parameters, and grouping mode, with Clone producing
 * a copy.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.FitModels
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

        public Parameters.TemplateParameterCollectionEntity TemplateParameters { get; set; }

        public Parameters.ReportParameterCollectionEntity ReportParameters { get; set; }

        public Settings.KineticGroupingModeDal GroupingMode { get; set; }

        /// <summary>
        /// MemberwiseClone copies every field shallowly, then both parameter collections are
        /// replaced by their own Clone results so the copy does not share them. Injection is copied
        /// as is, and both collections must be non-null or this throws NullReferenceException.
        /// </summary>
        public FitSettingsEntity Clone()
        {
            FitSettingsEntity clone = (FitSettingsEntity)this.MemberwiseClone();
            clone.TemplateParameters = this.TemplateParameters.Clone();
            clone.ReportParameters = this.ReportParameters.Clone();
            return clone;
        }
    }
}
