using System.Drawing.Imaging;
using System.Windows.Media.Imaging;

namespace Solrato.Platform20.Common.Clipboard
{
    /// <summary>
    /// Interface wrapper on WPF clipboard class of Microsoft.Windows.Clipboard and BCL Clipboard
    /// Not complete of all the methods used yet. More are expected to be added as required.
    /// </summary>
    public interface IClipboard
    {
        /// <summary>
        /// Paste string data to clipboard.
        /// </summary>
        /// <param name="data"></param>
        void PasteStringData(string data);

        /// <summary>
        /// Get the string data from clipboard.
        /// </summary>
        /// <returns></returns>
        string StringData();

        /// <summary>
        /// Paste an image (Metafile and bitmap image) to clipboard.
        /// </summary>
        /// <param name="emfImage"></param>
        /// <param name="bitmapImage"></param>
        void PasteImageSpecial(System.Drawing.Imaging.Metafile emfImage, BitmapSource bitmapImage);
    }
}
