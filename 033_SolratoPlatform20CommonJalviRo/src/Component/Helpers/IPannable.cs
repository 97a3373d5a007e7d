/*
 * Internal pan target bracketed by PanStarted and PanEnded, receiving x and y deltas through Pan
 * and offering a preferred cursor.
 */
using System.Windows.Input;

namespace Solrato.Platform20.Common.JalviRo.Component.Helpers {
    internal interface IPannable {
        void PanStarted();
        void Pan(double dx, double dy);

        /// <summary>
        /// Finalize panning.
        /// </summary>
        void PanEnded();
        Cursor PreferredCursor { get; }
    }
}
