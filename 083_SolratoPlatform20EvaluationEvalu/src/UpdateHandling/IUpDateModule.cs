using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling
{
    /// <summary>
    /// Tool to add update dependencies between Triggers and Updaters.
    /// Can create child UpdateModules that can be used as e.g. aggregated child viewmodels.
    /// Child updatemodules will be disposed when parent updatemodule is disposed or garbage collected.
    /// </summary>
    public interface IUpdateModule : IDisposable
    {
        /// <summary>
        /// When any trigger fires the updater runs, then the triggeredUpdates are fired in turn.
        /// </summary>
        void RegisterUpdateDependency(IEnumerable<Trigger> triggers, Updater updater, IEnumerable<Trigger> triggeredUpdates);

        /// <summary>
        /// Removes every registration made on this module.
        /// </summary>
        void DeregisterAllDependencies();

        /// <summary>
        /// Child modules are disposed together with the parent.
        /// </summary>
        IUpdateModule CreateChild(string prefix);

        void Trigger(params Trigger[] updates);

        /// <summary>
        /// Pair with ResumeUpdates to batch triggers.
        /// </summary>
        void SuspendUpdates();

        void ResumeUpdates();
    }
}
