/*
 * Internal drawer where StartNewLine begins a path and DrawLineTo extends it.
 */
using System.Windows;

namespace Solrato.Platform20.Common.JalviRo.Component.Helpers {
    internal interface ILineDrawer {
        void StartNewLine(Point point);

        void DrawLineTo(Point point);
    }
}
