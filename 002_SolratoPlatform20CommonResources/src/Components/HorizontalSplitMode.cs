/*
 * Immutable pair of flags for showing the top part, the bottom part, or both, where ShowBoth is
 * true only when both flags are set.
 */
namespace Solrato.Platform20.Common.Resources.Components
{
    public class HorizontalSplitMode
    {
        public bool ShowTop { get; }
        public bool ShowBottom { get; }

        public bool ShowBoth
        {
            get { return ShowTop && ShowBottom; }
        }

        public HorizontalSplitMode(bool showTop, bool showBottom)
        {
            ShowTop = showTop;
            ShowBottom = showBottom;
        }
    }
}
