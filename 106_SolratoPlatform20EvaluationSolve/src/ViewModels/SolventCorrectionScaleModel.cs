/*
 * Holds axis scale settings as plain settable properties, with auto scale on by default.
 * IsLogarithmicScale just mirrors IsLogarithmic for the log scale provider interface.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels
{
    public class SolventCorrectionScaleModel : IAxisScaleModel, IAxisLogScaleProvider
    {
        public bool IsLogarithmic { get; set; }

        public bool IsLogarithmicScale => IsLogarithmic;

        public bool IsAutoScale { get; set; } = true;

        public Platform20.Common.CurveMath.FloatRange Scale { get; set; }

        public bool IsMajorGridLinesShown { get; set; }

        public bool IsMinorGridLinesShown { get; set; }
    }
}
