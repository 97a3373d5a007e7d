using System.Windows;
using System.Windows.Media;

namespace Solrato.Platform20.Common.Resources.Helpers
{
    /// <summary>
    /// Finds brushes among the running application's resources by key.
    /// </summary>
    public static class ResourceFinder
    {
        private static bool _uiLessMode;

        /// <summary>
        /// In UI-less mode (server side) no application resources are looked up.
        /// </summary>
        public static void SetUiLessMode(bool uiLessMode)
        {
            _uiLessMode = uiLessMode;
        }

        /// <summary>
        /// Null when no brush has that key, or in UI-less mode.
        /// </summary>
        public static Brush GetBrush(string key)
        {
            return _uiLessMode ? null : Application.Current?.TryFindResource(key) as Brush;
        }
    }
}
