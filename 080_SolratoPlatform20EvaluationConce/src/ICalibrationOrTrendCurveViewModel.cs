/*
 * Curve view model contract that combines a calculated curve and change notification with a curve
 * number.
 */
using System.ComponentModel;
using Solrato.Platform20.Common.JalviRo.Api;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public interface ICalibrationOrTrendCurveViewModel : ICalculatedCurve, INotifyPropertyChanged
    {
        int Number { get; }
    }
}
