/*
 * Event data carrying a single boolean, set once at construction, for a change to the
 * show-Rmax-expected-and-extra-curves setting.
 */
using System;
using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.MachineLearning
{
    public sealed class ShowRmaxExpectedAndExtraCurvesSynchronizerEventArgs : EventArgs
    {
        public bool NewValue { get; }

        public ShowRmaxExpectedAndExtraCurvesSynchronizerEventArgs(bool newValue) => NewValue = newValue;
    }
}
