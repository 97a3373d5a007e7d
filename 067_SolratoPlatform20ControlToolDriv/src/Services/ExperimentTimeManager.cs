/*
 * Keeps one time per experiment name, ignoring case, and sums them. ToolRuntimePredictor reads
 * that sum as seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;

namespace  Solrato.Platform20.Control.ToolDriver.Services
{
    public class ExperimentTimeManager
    {
        /// <summary>
        /// Case-insensitive keys make "Exp1" and "EXP1" the same experiment.
        /// </summary>
        private Dictionary<string, ExperimentTime> _experiments = new Dictionary<string, ExperimentTime>(StringComparer.OrdinalIgnoreCase);

        public void AddExperiment(string name, double time)
        {
            // Adding an existing name replaces its time rather than adding to it: 30 then 45 for
            // one name leaves 45.
            _experiments[name] = new ExperimentTime(name, time);
        }

        public void RemoveExperiment(string name)
        {
            _experiments.Remove(name);
        }

        public void RemoveAllExperiments()
        {
            // Entries are copied first, because removing from the dictionary while enumerating it
            // directly would throw.
            foreach (var experimentTime in _experiments.ToList())
            {
                _experiments.Remove(experimentTime.Key);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public double GetTotalTime()
        {
            // An empty manager gives 0.
            double totalTime = 0;
            foreach (var experimentTime in _experiments.Values)
            {
                totalTime += experimentTime.Time;
            }

            return totalTime;
        }
    }
}
