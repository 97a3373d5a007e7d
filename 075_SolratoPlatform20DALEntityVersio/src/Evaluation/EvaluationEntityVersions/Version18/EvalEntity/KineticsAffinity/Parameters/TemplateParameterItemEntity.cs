/*
 * Describes one template parameter of a fit model: how it is fitted, whether it must be positive,
 * its fit options, mapping, start value expression, format, unit, injection and several display
 * flags.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.Parameters;

public class TemplateParameterItemEntity
{
    public string Name { get; set; }

    public ParameterFitDal Fit { get; set; }

    public bool Positive { get; set; }

    public ParameterFitOptionsEntity FitOptions { get; set; }

    public MapParameterTo MapTo { get; set; }

    public string StartValueExpression { get; set; }

    public ParameterFormat Format { get; set; }

    public string Unit { get; set; }

    public string Description { get; set; }

    public ParameterInjection Injection { get; set; }

    public bool Visible { get; set; }

    public bool Displayed { get; set; }

    public bool TableDisplayed { get; set; }

    public string ConnectedTo { get; set; }

    public bool ControllingOrder { get; set; }

    public bool CurveDisplayed { get; set; }

    /// <summary>
    /// After the shallow MemberwiseClone, FitOptions is replaced by its own clone, so the copy's
    /// option lists are not shared. FitOptions must be non-null, or this throws.
    /// </summary>
    public TemplateParameterItemEntity Clone()
    {
        var copy = (TemplateParameterItemEntity)MemberwiseClone();
        copy.FitOptions = FitOptions.Clone();
        return copy;
    }
}
