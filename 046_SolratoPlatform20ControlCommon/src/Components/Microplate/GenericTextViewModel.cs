using System;
using System.ComponentModel;
using System.Windows;

using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.Common.Components.Microplate
{
    /// <summary>
    /// View model for the plate map editor
    /// </summary>
    public sealed class GenericTextViewModel : IGenericPlateViewItem, INotifyPropertyChanged
    {
        /// <summary>
        /// Creates a new instance of GenericTextViewModel
        /// </summary>
        /// <param name="text">The text content to view</param>
        public GenericTextViewModel(PlateText text)
        {
            PropertyChanger = new PropertyChangedModule(this);
            TextObject = text ?? throw new ArgumentNullException(nameof(text));

            // Text that parses as an integer, such as a row number, is right-aligned. Any other
            // text is centred.
            Alignment = int.TryParse(text.Text, out var _) ? TextAlignment.Right : TextAlignment.Center;
        }

        private PropertyChangedModule PropertyChanger { get; }

        private PlateText TextObject { get; set; }

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { PropertyChanger.PropertyChanged += value; }
            remove { PropertyChanger.PropertyChanged -= value; }
        }

        /// <summary>
        /// Sets the content to display (in-place)
        /// </summary>
        /// <param name="text">The new content for this piece of text</param>
        public void SetContent(PlateText text)
        {
            TextObject = text;

            Alignment = int.TryParse(text.Text, out int _) ? TextAlignment.Right : TextAlignment.Center;

            PropertyChanger.RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Gets the Text to display
        /// </summary>
        public string Text => TextObject.Text;

        /// <summary>
        /// Gets the TextAlignment
        /// </summary>
        public TextAlignment Alignment { get; private set; }

        /// <summary>
        /// Both coordinates are shifted by a fixed 300 units from the text's stored position, in
        /// the plate's hundredths coordinate space.
        /// </summary>
        public double X => TextObject.Position.X - 300;

        public double Y => TextObject.Position.Y - 300;

    }
}
