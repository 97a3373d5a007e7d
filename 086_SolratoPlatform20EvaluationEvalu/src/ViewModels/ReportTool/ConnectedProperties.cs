/*
 * Collects callbacks and runs all of them, in the order they were registered, whenever
 * TriggerUpdate is called. An action registered twice runs twice.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool
{
    public class ConnectedProperties
    {
        private readonly List<Action> _actions = new List<Action>();

        public void RegisterUpdateAction(Action action) {
            _actions.Add(action);
        }

        public void TriggerUpdate() {
            _actions.ForEach(a => a());
        }
    }
}
