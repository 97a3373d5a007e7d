/*
 * Marker template for a subtraction curve source; it carries no data of its own.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template
{
    public class SubtractionCurvePointSourceTemplateModel : CurveSourceTemplateModel
    {
    }
}
