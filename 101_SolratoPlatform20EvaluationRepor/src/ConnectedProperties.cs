/*
 * Keeps callbacks and runs each, in registration order, on TriggerUpdate, so view models sharing
 * one instance refresh each other.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    public class ConnectedProperties
    {
        private readonly List<Action> _actions = new List<Action>();

        public void RegisterUpdateAction(Action action) => _actions.Add(action);

        public void TriggerUpdate() => _actions.ForEach(a => a());
    }
}
