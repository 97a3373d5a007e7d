using System;
using System.ComponentModel;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// provides the elements required to view and manage text and other elements on the Canvas. 
    /// gives access to  Text , its font family ,font size , font color, Isreadyonly, isclickEvent and override canvas clicking event
    /// </summary>
    public class BorderDataContext : INotifyPropertyChanged
    {
        #region Private fields

        /// <summary>
        /// indicates whether editing is enabled or not in Ctuxt.
        /// </summary>
        private bool isEditEnabled;

        /// <summary>
        /// indicates the header font.
        /// </summary>
        private FontFamily headerFont = new FontFamily("Arial");

        /// <summary>
        /// indicates the font size of the header.
        /// </summary>
        private double fontSize = 10;

        /// <summary>
        /// indicates the color of the font of the header.
        /// </summary>
        private Brush fontColor = new SolidColorBrush(Colors.Black);

        /// <summary>
        /// gives the background color of the header.
        /// </summary>
        private Brush highlightBackgroundColor = new SolidColorBrush(Colors.Transparent);

        /// <summary>
        /// indicates whether the Text is visible or readonly.
        /// </summary>
        private bool isReadOnly = true;

        /// <summary>
        /// text in header
        /// </summary>
        private string text;

        #endregion Private fields

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public BorderDataContext()
        {
            // Starts read-only so the label shows as display text until a double-click or key
            // press switches it to editing.
            text = "Text";
            isReadOnly = true;
            // Editing is allowed by default; the owning controls bind their IsEditEnabled to this
            // value two-way.
            isEditEnabled = true;
        }

        #endregion Constructor
        
        #region Public Methods
        /// <summary>
        ///  gets or sets weather Text is readonly or visible
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return isReadOnly;
            }

            // Raises PropertyChanged even when the value is unchanged, so any binding to
            // IsReadOnly is refreshed on every assignment.
            set
            {
                isReadOnly = value;
                NotifyPropertyChanged("IsReadOnly");
            }
        }

        /// <summary>
        /// gets or sets Weather is click event true
        /// </summary>
        public bool IsClickEdit { get; set; }

        /// <summary>
        /// gets or sets whether editing is anable in Ctuxt
        /// </summary>
        public bool IsEditEnabled
        {
            get
            {
                return isEditEnabled;
            }

            // EditChanged fires before PropertyChanged, so a CustomHeaderContentControl sees the
            // new value before bound targets update.
            set
            {
                isEditEnabled = value;
                // EditChanged is raised on every assignment, including when the value stays the
                // same.
                if (EditChanged != null)
                {
                    EditChanged(this, new EventArgs());
                }

                NotifyPropertyChanged("IsEditEnabled");
            }
        }

        #endregion Public methods

        #region Public Events

        /// <summary>
        /// Property Changed which occurres when bool property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Occurs whenever edit changes in data context.
        /// </summary>
        public event EventHandler EditChanged;

        #endregion Public Events

        /// <summary>
        /// gets or sets the highlight background color of the header.
        /// </summary>
        public System.Windows.Media.Brush HightlightBackgroundColor
        {
            get
            {
                return highlightBackgroundColor;
            }

            set
            {
                highlightBackgroundColor = value;
                // The notified name matches this property's name so bindings to it are refreshed.
                NotifyPropertyChanged("HightlightBackgroundColor");
            }
        }

        /// <summary>
        /// gets or sets the text in the header.
        /// </summary>
        public string Text
        {
            get
            {
                return text;
            }

            // Null is stored as given; owners that call ToString on the old or new text need a
            // non-null value here.
            set
            {
                text = value;
                NotifyPropertyChanged("Text");
            }
        }

        /// <summary>
        ///  gets or sets the font family of the header .
        /// </summary>
        public FontFamily FontFamily
        {
            get
            {
                return headerFont;
            }

            set
            {
                headerFont = value;
                NotifyPropertyChanged("FontFamily");
            }
        }

        /// <summary>
        /// gets or sets the font size of the header .
        /// </summary>
        public double FontSize
        {
            get
            {
                return fontSize;
            }

            set
            {
                fontSize = value;
                NotifyPropertyChanged("FontSize");
            }
        }

        /// <summary>
        /// gets or sets the foreground color of the header .
        /// </summary>
        public Brush Foreground
        {
            get
            {
                return fontColor;
            }

            set
            {
                fontColor = value;
                NotifyPropertyChanged("Foreground");
            }
        }

        /// <summary>
        /// Property changed function for bool property.
        /// </summary>
        /// <param name="info">String propperty name.</param>
        private void NotifyPropertyChanged(string info)
        {
            // Copying the handler into a local would guard against a subscriber removing itself
            // between the null check and the call.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
