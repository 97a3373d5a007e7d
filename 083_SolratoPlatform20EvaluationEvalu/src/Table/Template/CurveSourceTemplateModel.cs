/*
 * Empty base type that the mapper switches on to pick a concrete curve source template.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template
{
    public abstract class CurveSourceTemplateModel
    {
    }
}
