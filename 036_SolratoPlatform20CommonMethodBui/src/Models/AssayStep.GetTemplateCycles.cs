using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public partial class AssayStep
    {
        /// <summary>
        /// The cycles of this step with the given instance ids, in the order of the ids; ids of no
        /// cycle are skipped.
        /// </summary>
        public IEnumerable<CycleInstance> GetTemplateCycles(IEnumerable<int> cycleIds)
        {
            foreach (var id in cycleIds)
            {
                if (CycleRunCollection.TryGetCycleWithId(id, out var cycle))
                {
                    yield return cycle;
                }
            }
        }
    }
}
