/*
 * Lets a Stream be attached to a RichTextBox so that setting it replaces the box's document with
 * RTF content read from that stream.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Solrato.Platform20.Common.UiServicesInfrastructure;

namespace Solrato.Platform20.Common.Resources.AttachedProperties
{
    [PermissionSetAwareType]
    public sealed class RichTextBoxStreamProperty
    {
        public static readonly DependencyProperty StreamProperty = DependencyProperty.RegisterAttached("Stream", typeof(Stream), typeof(RichTextBoxStreamProperty), new UIPropertyMetadata(OnStreamChanged));

        public static Stream GetStream(DependencyObject obj)
        {
            return (Stream)obj.GetValue(StreamProperty);
        }

        public static void SetStream(DependencyObject obj, Stream value)
        {
            obj.SetValue(StreamProperty, value);
        }

        private static void OnStreamChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var textBox = sender as RichTextBox;
            var value   = e.NewValue as Stream;
            // Targets that are not a RichTextBox are ignored, and so is a null stream, which means
            // clearing the property leaves the current content in place.
            if (null == textBox || null == value) return;
            textBox.Document.Blocks.Clear();
            var document = new TextRange(textBox.Document.ContentStart, textBox.Document.ContentEnd);
            // Loading into a range that spans the whole, freshly cleared document replaces its
            // content, and the stream must hold data in RTF format.
            document.Load(value, DataFormats.Rtf);
        }
    }
}
