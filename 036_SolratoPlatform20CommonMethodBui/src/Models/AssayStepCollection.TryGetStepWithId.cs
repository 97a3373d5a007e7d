using System;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public partial class AssayStepCollection
    {
        /// <summary>
        /// Finds the step with the given TransientUniqueId among these steps and their child steps.
        /// </summary>
        public bool TryGetStepWithId(Guid id, out AssayStep step)
        {
            foreach (var candidate in StepList)
            {
                if (candidate.TransientUniqueId == id)
                {
                    step = candidate;
                    return true;
                }

                if (candidate.ChildSteps != null && candidate.ChildSteps.TryGetStepWithId(id, out step))
                {
                    return true;
                }
            }

            step = null;
            return false;
        }
    }
}
