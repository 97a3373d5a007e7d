using System.Windows;
using System.Drawing.Imaging;
using System.Windows.Media.Imaging;

namespace Solrato.Platform20.Common.Clipboard
{
    public class SystemClipboard : IClipboard 
    {
        /// <summary>
        /// Paste a string to clipboard.
        /// </summary>
        /// <param name="data"></param>
        public void PasteStringData(string data)
        {
            // Stores the text as Unicode text; WPF clipboard calls need an STA thread.
            System.Windows.Clipboard.SetData(System.Windows.DataFormats.UnicodeText, data);    // Microsoft.Windows.Clipboard not available anymore

        }

        public string StringData()
        {
            System.Windows.IDataObject idataObject = System.Windows.Clipboard.GetDataObject();    // Microsoft.Windows.Clipboard not available anymore
            // Returns an empty string when no data object is available, and null when it holds no
            // Unicode text.
            return idataObject == null ? "" : (string)idataObject.GetData(System.Windows.DataFormats.UnicodeText);
        }

        /// <summary>
        /// Paste an image to clipboard.
        /// </summary>
        /// <param name="emfImage"></param>
        /// <param name="bitmapImage"></param>
        public void PasteImageSpecial(System.Drawing.Imaging.Metafile emfImage, BitmapSource bitmapImage)
        {
            DataObject dataObject = new DataObject();
            dataObject.SetData(System.Windows.DataFormats.EnhancedMetafile, emfImage);
            dataObject.SetData(System.Windows.DataFormats.Bitmap, bitmapImage);
            System.Windows.Clipboard.SetDataObject(dataObject);     // Microsoft.Windows.Clipboard not available anymore
            // Flush keeps both formats on the clipboard after the application exits.
            System.Windows.Clipboard.Flush();
        }
    }
}
