using System;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool
{
    /// <summary>
    /// Tri-state selection states.
    /// </summary>
    public static class SelectionStateMethods
    {
        /// <summary>
        /// Convert a state to boolean, using NULL for indeterminate state.
        /// </summary>
        public static bool? AsBool(this SelectionState state)
        {
            // Some, and any other value, maps to null so a tri-state check box shows the
            // indeterminate mark.
            switch (state)
            {
                case SelectionState.None:
                    return false;
                case SelectionState.All:
                    return true;
                default:
                    return null;
            }
        }
    }
}
