/*
 * Adds nothing to CurveSourceTemplateMapper, so all curve-source template mapping is inherited
 * unchanged.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;

namespace Solrato.Platform20.Evaluation.SensorgramBusiness.Models.Table.Template
{
  internal class SensorgramCurveSourceTemplateMapper : CurveSourceTemplateMapper
  {
  }
}
