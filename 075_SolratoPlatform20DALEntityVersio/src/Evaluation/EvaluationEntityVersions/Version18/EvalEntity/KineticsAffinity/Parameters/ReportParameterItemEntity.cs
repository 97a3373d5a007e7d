/*
 * One reported parameter: name, unit, format, expression and two display flags.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.Parameters;

public class ReportParameterItemEntity
{
    public string Name { get; set; }

    public string Unit { get; set; }

    public ParameterFormat Format { get; set; }

    public string Expression { get; set; }

    public bool Displayed { get; set; }

    public bool TableDisplayed { get; set; }

    /// <summary>
    /// MemberwiseClone gives a shallow copy: every field is copied, and reference-typed fields
    /// point at the same objects as in the original.
    /// </summary>
    public ReportParameterItemEntity Clone()
    {
        return (ReportParameterItemEntity)MemberwiseClone();
    }
}
