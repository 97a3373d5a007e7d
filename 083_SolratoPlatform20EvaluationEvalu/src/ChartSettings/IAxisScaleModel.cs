/*
 * Settings of one chart axis: auto scaling, logarithmic mode, range as a FloatRange, and major and
 * minor grid line visibility.
 */
using Solrato.Platform20.Common.CurveMath;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings
{
    public interface IAxisScaleModel: IAxisLogScaleProvider
    {
        bool IsAutoScale { get; set; }
        bool IsLogarithmic { get; set; }
        FloatRange Scale { get; set; }
        bool IsMajorGridLinesShown { get; set; }
        bool IsMinorGridLinesShown { get; set; }
    }
}
