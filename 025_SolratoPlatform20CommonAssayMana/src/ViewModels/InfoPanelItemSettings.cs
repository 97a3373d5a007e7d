/*
 * Holds which parts of the info panel are shown for an item.
 */
namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    public class InfoPanelItemSettings
    {
        public bool IsPinsVisible { get; set; }

        public bool IsDescriptionVisible { get; private set; }

        public bool IsVersionCommentVisible { get; private set; }

        public bool IsItemTypeVisible { get; private set; }

        public bool IsTypeVisible { get; private set; }

        /// <summary>
        /// Only pin and version comment visibility come from the caller. Description is always
        /// shown and both type flags are hidden, and apart from IsPinsVisible none of these can
        /// change after construction.
        /// </summary>
        public InfoPanelItemSettings(bool isPinsVisible, bool isVersionCommentVisible)
        {
            IsPinsVisible = isPinsVisible;
            IsVersionCommentVisible = isVersionCommentVisible;
            IsDescriptionVisible = true;
            IsItemTypeVisible = false;
            IsTypeVisible = false;
        }
    }
}
