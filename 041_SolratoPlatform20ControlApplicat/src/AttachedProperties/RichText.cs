/*
 * Attached property that lets a string of RTF be bound to a RichTextBox. Setting the value
 * triggers the change callback, which replaces the box's whole document by loading the string as
 * RTF.
 */
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Solrato.Platform20.Control.ApplicationManagement.AttachedProperties
{
    /// <summary>
    /// Implements an attached property custom rich text handling
    /// https://msdn.microsoft.com/en-us/library/hh367887.aspx
    /// </summary>
    class RichText
    {
        public static readonly DependencyProperty BindableTextProperty =
            DependencyProperty.RegisterAttached("BindableText", typeof(string), typeof(RichText),
                new UIPropertyMetadata(OnBindableTextChanged));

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
            var box = sender as RichTextBox;

            if (box != null)
            {
                var newText = (string)e.NewValue;
                // Null, empty or whitespace values leave the current document in place, so binding
                // an empty string does not clear the box.
                if (!string.IsNullOrWhiteSpace(newText))
                {
                    box.Document.Blocks.Clear();
                    // The string is turned back into bytes with Encoding.Default so TextRange.Load
                    // can read it as an RTF stream.
                    using (Stream stream = new MemoryStream(Encoding.Default.GetBytes(newText)))
                    {
                        var range = new TextRange(box.Document.ContentStart, box.Document.ContentEnd);
                        range.Load(stream, DataFormats.Rtf);
                    }
                }
            }
        }
    }
}
