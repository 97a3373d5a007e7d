/*
 * Holds where a dashboard element starts out: its grid row, column, visibility and height. The two
 * public constructors differ only in how the height is given, and both chain to the private one,
 * so the three shared values are set before the height.
 */
using System.Windows;
using Solrato.Platform20.Common.Resources.DialogService;

namespace Solrato.Platform20.Common.Resources.Components.DashboardView
{
    public class DashboardElementGuiDefaults
    {
        public int DefaultRowIndex { get; }
        public int DefaultColumnIndex { get; }
        public bool DefaultIsVisible { get; }
        public GridLength DefaultHeight { get; }

        public DashboardElementGuiDefaults(int defaultRowIndex,
                                           int defaultColumnIndex,
                                           bool defaultIsVisible,
                                           GridLength defaultHeight)
            : this(defaultRowIndex, defaultColumnIndex, defaultIsVisible)
        {
            DefaultHeight = defaultHeight;
        }

        /// <summary>
        /// Sizes the height as a share of the working area of the screen that shows the main
        /// window, as a fixed pixel length; for example, a working area 900 high at 25 percent
        /// gives 900 * 25 / 100 = 225.
        /// </summary>
        public DashboardElementGuiDefaults(int defaultRowIndex,
                                           int defaultColumnIndex,
                                           bool defaultIsVisible,
                                           int defaultPercentOfScreenHeight)
            : this(defaultRowIndex, defaultColumnIndex, defaultIsVisible)
        {
            try
            {
                DefaultHeight =
                    new GridLength(SystemScreen
                                       .GetScreenFor(Application.Current.MainWindow).WorkingArea.Height *
                                   defaultPercentOfScreenHeight / 100d);
            }
            catch
            {
                // Any failure while finding the window or its screen, such as there being no
                // running application, leaves a zero height instead of throwing.
                DefaultHeight =
                    new GridLength(0);
            }
        }

        private DashboardElementGuiDefaults(int defaultRowIndex,
                                            int defaultColumnIndex,
                                            bool defaultIsVisible)
        {
            DefaultRowIndex = defaultRowIndex;
            DefaultColumnIndex = defaultColumnIndex;
            DefaultIsVisible = defaultIsVisible;
        }
    }
}
