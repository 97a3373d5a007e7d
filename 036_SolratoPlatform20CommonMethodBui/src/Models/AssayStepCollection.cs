/*
 * Wraps a private ordered list of assay steps with indexing, enumeration and add, insert, remove
 * and move operations. The AddStep overload that takes a Method creates the step and draws its
 * identifier and name from that method's AssaySteps. SetIsChannelUsed and RefreshCycleInstances
 * pass the call to every step, and each step passes it on to its own children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    [DataContract(Name = "AssayStepList")]
    [KnownType(typeof(AssayStepImmobilization))]
    public partial class AssayStepCollection : IEnumerable<AssayStep>, IDisposable
    {
        private bool _disposed;
        public AssayStepCollection()
        {
            StepList = new List<AssayStep>();
        }
        private List<AssayStep> StepList { get; set; }

        public AssayStep this[int index]
        {
            get => StepList[index];
            set => StepList[index] = value;
        }

        public IEnumerator<AssayStep> GetEnumerator()
        {
            return StepList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return StepList.GetEnumerator();
        }

        public int Count => StepList.Count();

        public AssayStep AddStep(Method method, AssayStepType type, List<ChannelSelection> channelSelections)
        {
            string newName;
            // The identifier is generated from method.AssaySteps, not from this collection, even
            // when this is a child list.
            var nameIdentifier = IdHandler.GenerateAssayStepIndex(method.AssaySteps, type, out newName); // Generate new id
            var step = new AssayStep(channelSelections, type, nameIdentifier, newName);
            StepList.Add(step);
            return step;
        }

        /// <summary>
        /// No duplicate check here; AssayStep.AddChildStep performs it before calling.
        /// </summary>
        public void AddStep(AssayStep step)
        {
            StepList.Add(step);
        }

        public void AddStep(int index, AssayStep step)
        {
            StepList.Insert(index, step);
        }

        public int IndexOf(AssayStep step)
        {
            return StepList.IndexOf(step);
        }

        /// <summary>
        /// A step that is absent is ignored.
        /// </summary>
        public void RemoveStep(AssayStep step)
        {
            if(StepList.Contains(step))
                StepList.Remove(step);
        }

        /// <summary>
        /// The target index applies to the list after removal: [A,B,C] with Move(0,2) gives
        /// [B,C,A]. Indexes outside the list throw.
        /// </summary>
        public void Move(int fromIndex, int toIndex)
        {
            var step = StepList[fromIndex];
            StepList.RemoveAt(fromIndex);
            StepList.Insert(toIndex, step);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
            }
        }

        public void SetIsChannelUsed(int channelNumber, bool value, string runningBuffer)
        {
            foreach (var step in StepList)
            {
                step.SetIsChannelUsed(channelNumber, value, runningBuffer);
            }
        }

        public void RefreshCycleInstances(List<ChannelSelection> channelSelections)
        {
            foreach (var step in StepList)
            {
                step.RefreshCycleInstances(channelSelections);
            }
        }
    }
}
