/*
 * Splits overall progress into a fixed number of equal stages, each with its own IProgress. A
 * value reported on stage i is scaled into a 0–100 percentage and passed to the single handler set
 * by AssignHandler. Nothing is passed on until a handler is assigned.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel
{
    public sealed class ChainedProgress
    {
        private Action<double> _handler;
        private readonly List<IProgress<double>> _progressList;

        public ChainedProgress(int length)
        {
            _progressList = new List<IProgress<double>>();

            for (var i = 0; i < length; i++)
            {
                // Each callback captures its own copy of the index, not the shared loop variable.
                var currentIndex = i;
                IProgress<double> progress = new Progress<double>(v => { Report(currentIndex, v); });
                _progressList.Add(progress);
            }
        }

        public IProgress<double> GetProgress(int index)
        {
            return _progressList[index];
        }

        private void Report(int index, double progressValue)
        {
            // With four stages, a report of 0.5 on stage 2 gives 100 / 4 * 2.5 = 62.5. The result
            // stays within 0–100 when stage values run from 0 to 1.
            _handler?.Invoke(100.0 / _progressList.Count * (index + progressValue));
        }

        public void AssignHandler(Action<double> handler)
        {
            _handler = handler;
        }
    }
}
