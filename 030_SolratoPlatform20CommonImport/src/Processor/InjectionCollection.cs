/*
 * Collects one cycle's injections in event order, treating the last entry added as current and the
 * one before it as previous. InjectionCreator adds entries and raises CurrentIndex when a new
 * argument name starts. After each handled event it calls Update, which stamps ready time, flow
 * cells and any fallback contact time on the current entry.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Import.Parsers;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.Import.Processor
{
    internal class InjectionCollection : IEnumerable<Injection>, System.Collections.IEnumerable
    {
        private readonly List<Injection> _injections = new List<Injection>();

        private readonly IFallbackProvider _fallbackProvider;

        public bool IsControlSampleCycle { get; }

        /// <summary>
        /// ElementAtOrDefault yields null while fewer than two entries exist.
        /// </summary>
        private Injection PreviousInjection => _injections.ElementAtOrDefault(_injections.Count - 2);

        private Injection CurrentInjection => _injections.ElementAtOrDefault(_injections.Count - 1);

        public InjectData CurrentInjectData => CurrentInjection?.InjectData;

        public InjectionArgument CurrentInjectionArgument => CurrentInjection?.InjectionArgument;

        /// <summary>
        /// Starts at 0 and only grows, so the first injection of a cycle gets index 1; entries
        /// created while it is unchanged share an index.
        /// </summary>
        public int CurrentIndex { get; private set; }

        public bool IsEmpty => !_injections.Any();

        public InjectionCollection(bool isControlSampleCycle, IFallbackProvider fallbackProvider)
        {
            IsControlSampleCycle = isControlSampleCycle;
            _fallbackProvider = fallbackProvider;
        }

        public void Add(Injection injection)
        {
            _injections.Add(injection);
        }

        public void IncreaseCurrentIndex()
        {
            CurrentIndex++;
        }

        public void Update(string flowCells, float? volumeInMicroliters)
        {
            // Order matters: the ready time is taken from times already stamped, then flow cells
            // are set, then the fallback may fill a missing contact time.
            UpdateCurrentReadyTime();
            UpdateFlowCells(flowCells);
            _fallbackProvider.UpdateCurrentContactTimeFallback(CurrentInjectData, volumeInMicroliters);
        }

        private void UpdateCurrentReadyTime()
        {
            CurrentInjection?.UpdateReadyTime();
        }

        private void UpdateFlowCells(string flowCells)
        {
            // A null or empty list leaves the flow cells as they were, so an entry never assigned
            // any keeps matching every flow cell.
            if (string.IsNullOrEmpty(flowCells))
            {
                return;
            }
            CurrentInjection.AssignFlowCells(flowCells);

            // An Aba entry is paired with its pre-analyte entry, and the B half of a dual injection
            // with its A half; in both the previous entry gets the same flow cells.
            if (CurrentInjection.InjectionPurpose == InjectionPurpose.Aba || CurrentInjection.InjectionArgument.IsDualB)
            {
                PreviousInjection.AssignFlowCells(flowCells);
            }
        }

        public IEnumerator<Injection> GetEnumerator()
        {
            return _injections.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
