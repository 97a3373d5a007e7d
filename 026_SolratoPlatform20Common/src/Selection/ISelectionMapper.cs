/*
 * Converts selections both ways between two item types, with one overload per direction.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Common.Selection
{
    public interface ISelectionMapper<T1, T2>
    {
        IEnumerable<T2> Map(IEnumerable<T1> selection);
        IEnumerable<T1> Map(IEnumerable<T2> selection);
    }
}
