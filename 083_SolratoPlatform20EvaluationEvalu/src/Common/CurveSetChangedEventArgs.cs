using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Common
{
    /// <summary>
    /// The set of selected curves after and before a selection change.
    /// </summary>
    public class CurveSetChangedEventArgs : EventArgs
    {
        public CurveSetChangedEventArgs(HashSet<ICurveModel> newSet, HashSet<ICurveModel> oldSet)
        {
            NewSet = newSet;
            OldSet = oldSet;
        }

        public HashSet<ICurveModel> NewSet { get; }

        public HashSet<ICurveModel> OldSet { get; }
    }
}
