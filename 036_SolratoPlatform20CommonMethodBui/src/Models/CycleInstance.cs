using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    /// <summary>
    /// The contract name differs from the class name; keep it as is for XML compatibility.
    /// </summary>
    [DataContractAttribute(Name = "AssayStepCycleRunList")]
    public class CycleInstance : IDisposable
    {
        private bool _disposed;

        /// <summary>
        /// Initialize
        /// </summary>
        public CycleInstance(CycleDataRow cycleDataRow, string assayStepId, int instanceId)
        {
            CycleDataRow = cycleDataRow;
            AssayStepId = assayStepId;
            InstanceId = instanceId;
        }

        /// <summary>
        /// Possibly deprecated field that is left unused.
        /// This is, no surprise, due to the fact that the value of the property is
        /// never set to something different than 0 and removing it will break
        /// deserialization of older files.
        /// NB: see introduction comment of BMDev-1834 for some more info.
        /// </summary>
        public int InstanceId { get; set; }
        public CycleDataRow CycleDataRow { get; private set; }

        /// <summary>
        /// Assat step id, Java App still has assaystepindex, but was this even used? Untill new statemachine is done, keep it as it is.
        /// </summary>
        public string AssayStepId { get; private set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Disposing an instance also disposes the shared row, so every other instance
                    // pointing at that row sees it disposed.
                    CycleDataRow.Dispose();
                    CycleDataRow = null;
                }
                _disposed = true;
            }
        }

        /// <summary>
        /// The only way to change the step id after construction; the setter is private.
        /// </summary>
        public void UpdateAssayStepId(string newAssayStepId)
        {
            AssayStepId = newAssayStepId;
        }
    }
}
