/*
 * Anything that can supply a preferred WPF mouse Cursor.
 */
using System.Windows.Input;

namespace Solrato.Platform20.Common.JalviRo.Component.Helpers {
    public interface ICursorSource {
        Cursor PreferredCursor { get; }
    }
}
