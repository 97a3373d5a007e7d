/*
 * Chart label for an evaluation point that is visible, rotated by -90, aligned to the bottom and
 * offset by 10.
 */
using Solrato.Platform20.Common.JalviRo.Api;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart
{
    public class EvaluationPointLabel : ChartLabel
    {
        public EvaluationPointLabel(string text)
        {
            Text = text;
            Visible = true;
            Angle = -90;
            Alignment = LabelAlignment.Bottom;
            Offset = 10;
        }
    }
}
