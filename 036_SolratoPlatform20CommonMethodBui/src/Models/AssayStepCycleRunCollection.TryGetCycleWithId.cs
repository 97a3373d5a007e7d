/*
 * Finds the first cycle instance with the given InstanceId by linear search, and returns false
 * with a null cycle when none matches.
 */
using System.Linq;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public sealed partial class AssayStepCycleRunCollection
    {
        public bool TryGetCycleWithId(int instanceId, out CycleInstance cycle)
        {
            cycle = CycleInstanceList.FirstOrDefault(c => c.InstanceId == instanceId);
            return cycle != null;
        }
    }
}
