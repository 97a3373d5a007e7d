/*
 * Settings defining one fit model: identity and text fields, model type, expression, variable,
 * injection, template and report parameters, and grouping mode.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.FitModels;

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
    /// MemberwiseClone copies every field. Both parameter collections are then replaced by their
    /// own clones, so editing the copy's parameters leaves the original alone. Both collections
    /// must be non-null, or this throws NullReferenceException.
    /// </summary>
    public FitSettingsEntity Clone()
    {
        var copy = (FitSettingsEntity)MemberwiseClone();
        copy.TemplateParameters = TemplateParameters.Clone();
        copy.ReportParameters = ReportParameters.Clone();
        return copy;
    }
}
