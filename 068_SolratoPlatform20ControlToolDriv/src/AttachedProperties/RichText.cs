/*
 * Lets RTF text be bound to a RichTextBox through an attached property. Each new value raises a
 * change callback, which replaces the box's whole document by loading the string as RTF. Only
 * RichTextBox targets are handled; on any other element the value is stored but nothing is shown.
 */
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Solrato.Platform20.Control.ToolDriverPresentation.AttachedProperties
{
    class RichText
    {
        public static readonly DependencyProperty BindableTextProperty =
            DependencyProperty.RegisterAttached(
                "BindableText",
                typeof(string),
                typeof(RichText),
                new UIPropertyMetadata(OnBindableTextChanged)
            );

        public static string GetBindableText(DependencyObject obj)
        {
            return (string)obj.GetValue(BindableTextProperty);
        }

        public static void SetBindableText(DependencyObject obj, string value)
        {
            obj.SetValue(BindableTextProperty, value);
        }

        private static void OnBindableTextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var richTextBox = sender as RichTextBox;
            if (richTextBox != null)
            {
                var newText = (string)e.NewValue;
                // A null, empty or whitespace-only value leaves the current document as it is
                // rather than clearing it.
                if (!string.IsNullOrWhiteSpace(newText))
                {
                    richTextBox.Document.Blocks.Clear();
                    // The string is turned into bytes with the system's default encoding, and the
                    // RTF loader then parses those bytes.
                    using (var stream = new MemoryStream(Encoding.Default.GetBytes(newText)))
                    {
                        System.Windows.Documents.TextRange textRange = new System.Windows.Documents.TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd);
                        textRange.Load(stream, DataFormats.Rtf);
                    }
                }
            }
        }
    }
}
