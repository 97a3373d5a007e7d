/*
 * Gives the owning element the cursor of the first source, in the given order, that prefers one.
 * When no source does, the cursor is set to null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Solrato.Platform20.Common.JalviRo.Component.Helpers
{
    internal class CursorUpdater
    {
        private readonly FrameworkElement _cursorOwner;

        internal CursorUpdater(FrameworkElement cursorOwner)
        {
            _cursorOwner = cursorOwner;
        }

        internal void Update(IEnumerable<ICursorSource> sources)
        {
            _cursorOwner.Cursor = sources
                .Select(s => s.PreferredCursor).FirstOrDefault(c => c != null);
        }
    }
}
