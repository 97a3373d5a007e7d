using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// CustomTextControlBorder implemetation, is a custom Border user control that provides the elements required to view and manage text.
    /// </summary>
    public sealed class CustomTextControlBorder : Border, System.ComponentModel.INotifyPropertyChanged
    {
        #region Private Constants

        /// <summary>
        /// Minimum highlight delay lower limit constant value.
        /// </summary>
        private double minimumHighlightDelay = 100;

        #endregion Private Constants

        #region Private Fields

        /// <summary>
        /// Private field for initial mouse click data.
        /// </summary>
        private Point mouseClick;

        /// <summary>
        /// Private field for storing the left position of the Canvas to help in drag and drop.
        /// </summary>
        private double canvasLeft;

        /// <summary>
        /// Private field for storing the top position of the Canvas to help in drag and drop.
        /// </summary>
        private double canvasTop;

        /// <summary>
        /// Private field for storing whether the text is selected or not.
        /// </summary>
        private bool isSelected;

        /// <summary>
        /// Focus count of the border.
        /// </summary>
        internal int Focuscount;

        /// <summary>
        /// Stores Text's old value in case of new value being null(for preventing textbox getting selected).
        /// </summary>
        internal string OldText = "";

        /// <summary>
        /// Holds the DPI location of the panel
        /// </summary>
        private Point dpiPosition;

        /// <summary>
        /// The  adornerlayer object to hold the adorner associated with the customer header 
        /// </summary>
        private System.Windows.Documents.AdornerLayer myAdornerLayer;

        /// <summary>
        /// The dispatcher timer for the border   
        /// </summary>
        private readonly System.Windows.Threading.DispatcherTimer timer;

        #endregion Private Fields

        #region Dependency Properties

        /// <summary>
        /// Text property definition which is registered in DependencyProperty system
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(CustomTextControlBorder), new PropertyMetadata("", new PropertyChangedCallback(OnTextPropertyChanged)));

        /// <summary>
        /// font family property for the inner control.
        /// </summary>
        public static readonly DependencyProperty FontFamilyProperty = DependencyProperty.Register("FontFamily", typeof(System.Windows.Media.FontFamily), typeof(CustomTextControlBorder), new PropertyMetadata(new System.Windows.Media.FontFamily("Comic Sans MS"), new PropertyChangedCallback(OnFontFamilyPropertyChanged)));

        /// <summary>
        /// font size property for the inner control.
        /// </summary>
        public static readonly DependencyProperty FontSizeProperty = DependencyProperty.Register("FontSize", typeof(double), typeof(CustomTextControlBorder), new PropertyMetadata(10d, new PropertyChangedCallback(OnFontSizePropertyChanged)));

        /// <summary>
        /// font color property for the inner control.
        /// </summary>
        public static readonly DependencyProperty FontColorProperty = DependencyProperty.Register("Foreground", typeof(System.Windows.Media.Brush), typeof(CustomTextControlBorder), new PropertyMetadata(new SolidColorBrush(Colors.Black), new PropertyChangedCallback(OnFontColorPropertyChanged)));

        /// <summary>
        /// background color property for the inner control.
        /// </summary>
        public static readonly DependencyProperty BackgroundColorProperty = DependencyProperty.Register("HighlightBackgroundColor", typeof(Brush), typeof(CustomTextControlBorder), new PropertyMetadata(new SolidColorBrush(Colors.Transparent), new PropertyChangedCallback(OnBackgroundColorPropertyChanged)));

        /// <summary>
        /// IsEditEnabled property definition which is registered in DependencyProperty system
        /// </summary>
        public static readonly DependencyProperty IsEditEnabledProperty = DependencyProperty.Register("IsEditEnabled", typeof(bool), typeof(CustomTextControlBorder), new PropertyMetadata(true, new PropertyChangedCallback(OnIsEditEnabledPropertyChanged)));

        /// <summary>
        /// IsDraggable property definition which is registered in DependencyProperty system
        /// </summary>
        public static readonly DependencyProperty IsDragEnabledProperty = DependencyProperty.Register("IsDragEnabled", typeof(bool), typeof(CustomTextControlBorder), new PropertyMetadata(false, new PropertyChangedCallback(OnIsDragEnabledPropertyChanged)));

        /// <summary>
        /// Dependency property definition, which is registered in dependency property system, to play the animation for the border
        /// </summary>
        public static readonly DependencyProperty IsAnimationEnabledProperty = DependencyProperty.Register("IsAnimationEnabled", typeof(bool), typeof(CustomTextControlBorder), new PropertyMetadata(false, new PropertyChangedCallback(OnIsAnimationEnabledPropertyChanged)));

        #endregion Dependency Properties

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public CustomTextControlBorder()
        {
            // Square corners, unlike the rounded header border.
            this.CornerRadius = new CornerRadius(0);
            this.VerticalAlignment = VerticalAlignment.Stretch;
            this.HorizontalAlignment = HorizontalAlignment.Center;

            // Each border owns a new context; all the dependency properties below are kept in sync
            // with it through two-way bindings.
            BorderDataContext context = new BorderDataContext();
            this.DataContext = context;
            Binding text = new Binding
            {
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Source = context,
                Path = new PropertyPath("Text"),
                Mode = BindingMode.TwoWay
            };
            this.SetBinding(TextProperty, text);

            Binding backColor = new Binding
            {
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Source = context,
                Path = new PropertyPath("IsEditEnabled"),
                Mode = BindingMode.TwoWay
            };
            this.SetBinding(IsEditEnabledProperty, backColor);

            // The context has no IsDragEnabled or IsAnimationEnabled property, so these two
            // bindings find no source value and the local values stay in use.
            Binding order = new Binding
            {
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Source = context,
                Path = new PropertyPath("IsDragEnabled"),
                Mode = BindingMode.TwoWay
            };
            this.SetBinding(IsDragEnabledProperty, order);

            Binding fam = new Binding
            {
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Source = context,
                Path = new PropertyPath("FontFamily"),
                Mode = BindingMode.TwoWay
            };
            this.SetBinding(FontFamilyProperty, fam);

            Binding fsize = new Binding
            {
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Source = context,
                Path = new PropertyPath("FontSize"),
                Mode = BindingMode.TwoWay
            };
            this.SetBinding(FontSizeProperty, fsize);

            Binding fontColor = new Binding
            {
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Source = context,
                Path = new PropertyPath("Foreground"),
                Mode = BindingMode.TwoWay
            };
            this.SetBinding(FontColorProperty, fontColor);

            // The path is the context's HightlightBackgroundColor property, the name it raises.
            Binding backgroundcolor = new Binding
            {
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Source = context,
                Path = new PropertyPath("HightlightBackgroundColor"),
                Mode = BindingMode.TwoWay
            };
            this.SetBinding(BackgroundColorProperty, backgroundcolor);

            Binding animation = new Binding
            {
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Source = context,
                Path = new PropertyPath("IsAnimationEnabled"),
                Mode = BindingMode.TwoWay
            };
            this.SetBinding(IsAnimationEnabledProperty, animation);

            // The content control gets this border as its owner as well as the shared context.
            CustomTextControlContentControl contentControl = new CustomTextControlContentControl(this)
            {
                ContentControlDataContext = context,
                DataContext = context
            };
            this.Child = contentControl;
            // Set after the child exists so the content control sees the edit flag already in
            // place.
            IsEditEnabled = true;

            // The timer has to be created before the MinimumHighlightDelay setter is used, because
            // the setter writes its interval; the starting value is 100 ms.
            timer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(MinimumHighlightDelay),
            };
            timer.Tick += TimerTick;
        }

        #endregion Constructor

        /// <summary>
        /// Member variable that gets whether the Text is selected or not.
        /// </summary>
        internal bool IsSelected
        {
            get
            {
                return this.isSelected;
            }
        }

        /// <summary>
        /// Gets/sets Delay after which the Text gets highlighted when mouse is hovered over it.
        /// </summary>
        public double MinimumHighlightDelay
        {
            get => minimumHighlightDelay;

            set
            {
                // No lower bound is checked; a negative value makes TimeSpan rejected by the timer
                // with an exception.
                minimumHighlightDelay = value;
                timer.Interval = TimeSpan.FromMilliseconds(MinimumHighlightDelay);
            }
        }

        #region CLR Properties

        /// <summary>
        /// Gets/sets the dpi Position of the Text - X and Y coordinates
        /// </summary>
        internal Point DPIPosition
        {
            get { return dpiPosition; }
            private set
            {
                dpiPosition = value;
                NotifyPropertyChanged("DPIPosition");
            }
        }

        /// <summary>
        /// Gets/sets Text property to display text in Content.
        /// </summary>
        internal string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set
            {
                // The context is written before the dependency property; through the two-way
                // binding this reaches OnTextPropertyChanged, which calls this setter again.
                if (this.DataContext is BorderDataContext context)
                {
                    context.Text = value;
                }

                // Setting the same value a second time raises no further change callback, which is
                // what ends the setter and callback loop.
                this.SetValue(TextProperty, value);
                NotifyPropertyChanged("Text");
            }
        }

        /// <summary>
        /// Gets/sets the FontFamily property to display the font family in Content.
        /// </summary>
        internal FontFamily FontFamily
        {
            get { return (FontFamily)GetValue(FontFamilyProperty); }
            set
            {
                if (this.DataContext is BorderDataContext context)
                {
                    context.FontFamily = value;
                }

                this.SetValue(FontFamilyProperty, value);
                NotifyPropertyChanged("FontFamily");
            }
        }

        /// <summary>
        /// Gets/sets the HighlighterBackgroundColor property to set the background of the content control.
        /// </summary>
        internal Brush HighlightBackgroundColor
        {
            get { return (Brush)GetValue(BackgroundColorProperty); }
            set
            {
                if (this.DataContext is BorderDataContext context)
                {
                    context.HightlightBackgroundColor = value;
                }

                this.SetValue(BackgroundColorProperty, value);
            }
        }

        /// <summary>
        /// Gets/sets the FontSize property to display the font family in Content.
        /// </summary>
        internal double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set
            {
                if (this.DataContext is BorderDataContext context)
                {
                    context.FontSize = value;
                }

                this.SetValue(FontSizeProperty, value);
                NotifyPropertyChanged("FontSize");
            }
        }

        /// <summary>
        /// Gets/sets the FontColor property to display the content with the font color set.
        /// </summary>
        internal Brush Foreground
        {
            get { return (Brush)GetValue(FontColorProperty); }
            set
            {
                if (this.DataContext is BorderDataContext context)
                {
                    context.Foreground = value;
                }

                this.SetValue(FontColorProperty, value);
                NotifyPropertyChanged("Foreground");
            }
        }

        /// <summary>
        /// Gets/sets whether editing is enabled or not
        /// </summary>
        internal bool IsEditEnabled
        {
            get
            {
                return (bool)GetValue(IsEditEnabledProperty);
            }

            set
            {
                this.SetValue(IsEditEnabledProperty, value);
                NotifyPropertyChanged("IsEditEnabled");
            }
        }

        /// <summary>
        /// Gets/sets whether drag and drop is enabled or not.
        /// </summary>
        internal bool IsDragEnabled
        {
            get
            {
                return (bool)GetValue(IsDragEnabledProperty);
            }

            set
            {
                this.SetValue(IsDragEnabledProperty, value);
                NotifyPropertyChanged("IsDragEnabled");
            }
        }

        /// <summary>
        /// Gets/sets if the border has to be animated or not
        /// </summary>
        internal bool IsAnimationEnabled
        {
            get
            {
                return (bool)GetValue(IsAnimationEnabledProperty);
            }

            set
            {
                this.SetValue(IsAnimationEnabledProperty, value);
                NotifyPropertyChanged("IsAnimationEnabled");
            }
        }

        #endregion CLR Properties

        #region Dependency Property CallBacks

        /// <summary>
        /// Mehtod to handle Text property changed.
        /// </summary>
        /// <param name="source">dependency object source.</param>
        /// <param name="e">event args.</param>
        private static void OnTextPropertyChanged(System.Windows.DependencyObject source, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (source is CustomTextControlBorder customTextBlockControl)
            {
                // ToString throws when the old or new value is null, so Text has to stay non-null,
                // e.g. "" instead of null.
                customTextBlockControl.OldText = e.OldValue.ToString();
                // Goes through the CLR setter so the context and PropertyChanged listeners are
                // updated; the property system stops the loop once the value matches.
                customTextBlockControl.Text = e.NewValue.ToString();
            }
        }

        /// <summary>
        /// Method to handle FontFamily Changed.
        /// </summary>
        /// <param name="source">dependency object source.</param>
        /// <param name="e">event args.</param>
        private static void OnFontFamilyPropertyChanged(System.Windows.DependencyObject source, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (source is CustomTextControlBorder customBorderControl)
            {
                // Writing the value back through the CLR setter pushes it to the context and
                // raises PropertyChanged; re-setting the same value does not raise the callback
                // again.
                customBorderControl.FontFamily = (System.Windows.Media.FontFamily)e.NewValue;
            }
        }

        /// <summary>
        /// Method to handle Font size changed.
        /// </summary>
        /// <param name="source">dependency object source.</param>
        /// <param name="e">event args.</param>
        private static void OnFontSizePropertyChanged(System.Windows.DependencyObject source, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (source is CustomTextControlBorder customBorderControl)
            {
                customBorderControl.FontSize = (double)e.NewValue;
            }
        }

        /// <summary>
        /// Method to handle Font color changed.
        /// </summary>
        /// <param name="source">dependency object source.</param>
        /// <param name="e">event args.</param>
        private static void OnFontColorPropertyChanged(System.Windows.DependencyObject source, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (source is CustomTextControlBorder customBorderControl)
            {
                customBorderControl.Foreground = (System.Windows.Media.Brush)e.NewValue;
            }
        }

        /// <summary>
        /// Method to handle background color changed.
        /// </summary>
        /// <param name="source">dependency object source.</param>
        /// <param name="e">event args.</param>
        private static void OnBackgroundColorPropertyChanged(System.Windows.DependencyObject source, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (source is CustomTextControlBorder customborderControl)
            {
                customborderControl.HighlightBackgroundColor = (System.Windows.Media.Brush)e.NewValue;
            }
        }

        /// <summary>
        /// Method to handle IsEditable Changed.
        /// </summary>
        /// <param name="source">dependency object source.</param>
        /// <param name="e">event args.</param>
        private static void OnIsEditEnabledPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            if (source is CustomTextControlBorder customBorderControl)
            {
                customBorderControl.IsEditEnabled = (bool)e.NewValue;
            }
        }

        /// <summary>
        /// Method to handle IsDraggable Changed.
        /// </summary>
        /// <param name="source">dependency object source.</param>
        /// <param name="e">event args.</param>
        private static void OnIsDragEnabledPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            if (source is CustomTextControlBorder customBorderControl)
            {
                customBorderControl.IsDragEnabled = (bool)e.NewValue;
            }
        }

        /// <summary>
        /// Method to handle whether the border has to be animated or not
        /// </summary>
        /// <param name="source">The source: dependency object source</param>
        /// <param name="e">Event args</param>
        private static void OnIsAnimationEnabledPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            if (source is CustomTextControlBorder customBorderControl)
            {
                customBorderControl.IsAnimationEnabled = (bool)e.NewValue;
            }
        }

        #endregion Dependency Property CallBacks

        #region Overrides

        /// <summary>
        /// function to release mouse capture when mouse events occur outside the Text.
        /// </summary>
        /// <param name="e">Mouse events arguments.</param>
        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            this.ReleaseMouseCapture();
        }

        /// <summary>
        /// Override function to handle pressing the left mouse down button to select or deselect the Text.
        /// </summary>
        /// <param name="e">mouse left button down event argument.</param>
        /// <exception cref="ArgumentNullException"> e</exception>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);

            // The base call comes before the null check, so a null argument reaches the base
            // handler first.
            if (e is null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            // Only a first click on an unfocused border starts a possible drag; a double-click
            // counts as 2 and is left to the content control.
            if (e.ClickCount == 1 && !this.IsFocused)
            {
                // Turning off Focusable keeps the border unfocused, so the !IsFocused check in
                // OnPreviewMouseMove passes during the drag.
                this.Focusable = false;
                // The press point and start position are in the parent Canvas's coordinates; if
                // the parent is not a Canvas, GetPosition(null) measures against the root element
                // instead.
                this.mouseClick = e.GetPosition((this.Parent as Canvas));
                this.canvasLeft = Canvas.GetLeft(this);
                this.canvasTop = Canvas.GetTop(this);
                // Capturing keeps mouse moves coming here even when the pointer leaves the border
                // during a fast drag.
                this.CaptureMouse();
                // No rectangle is drawn on selection; the adorner is only added when dragging is
                // enabled.
                AddAdorner(false);
                this.isSelected = true;
            }
        }

        /// <summary>
        /// function to help in Edition/Deletion using Keyboard.
        /// </summary>
        /// <param name="e">Key event arguments</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e is null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            if (this.isSelected)
            {
                if (this.DataContext is BorderDataContext context)
                {
                    // The virtual-key code is turned into a char, so letters arrive as upper case
                    // A–Z and digits as 0–9; keypad and punctuation keys give other codes.
                    char key = (char)KeyInterop.VirtualKeyFromKey(e.Key);

                    if (context != null && context.IsEditEnabled)
                    {
                        // Only a letter or digit pressed while the label is read-only starts
                        // editing; later keys go to the TextBox.
                        if (context != null && context.IsReadOnly && ((key >= 'A' && key <= 'Z') || (key >= '0' && key <= '9')))
                        {
                            this.RemoveTextBlockStyle();
                            context.IsReadOnly = false;

                            if (char.IsLetterOrDigit(key))
                            {
                                // Appends the first key in lower case, e.g. pressing K on "Text"
                                // gives "Textk", because the TextBox does not yet exist to receive
                                // it.
                                context.Text += char.ToLower(key, CultureInfo.InvariantCulture).ToString();
                                context.IsClickEdit = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// function to handle drag and drop using the mouse.
        /// </summary>
        /// <param name="e">Mouse event arguments</param>
        /// <exception cref="ArgumentNullException"> e</exception>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            if (e is null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            // Dragging requires drag enabled, mouse capture from the press, no focus, and the left
            // button still held.
            if (this.IsDragEnabled && this.IsMouseCaptured && !this.IsFocused && e.LeftButton == MouseButtonState.Pressed)
            {
                Point currentPosition = e.GetPosition(this.Parent as Canvas);

                // Each move is measured from the previous point, e.g. a press at (10,10) and a
                // move to (15,12) shifts the label by (5,2).
                double changeX = currentPosition.X - this.mouseClick.X;
                double changeY = currentPosition.Y - this.mouseClick.Y;

                this.SetValue(Canvas.LeftProperty, this.canvasLeft + changeX);
                this.SetValue(Canvas.TopProperty, this.canvasTop + changeY);
                // Reading the position back and resetting mouseClick makes the next move
                // incremental instead of cumulative.
                this.canvasLeft = Canvas.GetLeft(this);
                this.canvasTop = Canvas.GetTop(this);

                this.mouseClick = currentPosition;
                // Marking the event handled stops child controls from also reacting to the drag
                // movement.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Override function to handle releasing the left mouse button while dragging/clicking over canvas.
        /// </summary>
        /// <param name="e">mouse left button up event arguments.</param>
        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (e != null)
            {
                base.OnPreviewMouseLeftButtonUp(e);
                this.ReleaseMouseCapture();
                // Stores the final Canvas position and raises PropertyChanged with "DPIPosition";
                // after a click with no movement this is the starting position.
                this.DPIPosition = new Point(this.canvasLeft, this.canvasTop);
            }
        }

        /// <summary>
        /// Overriden method to handle mouse enter into the CustomTextBlockControl's ContentControl functionality.
        /// </summary>
        /// <param name="e">mouse event args.</param>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // The highlight appears only after the timer's first tick, i.e. after
            // MinimumHighlightDelay ms of hovering.
            this.timer.Start();
        }

        /// <summary>
        /// Overriden method to handle mouse leaving the CustomTextBlockControl's ContentControl functionality.
        /// </summary>
        /// <param name="e">mouse event args.</param>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            if (!(this.DataContext is BorderDataContext context))
            {
                return;
            }

            // While editing, the highlight, adorner and selection are kept even after the mouse
            // leaves.
            if (!context.IsReadOnly)
            {
                return;
            }

            this.timer.Stop();

            this.BorderBrush = null;
            this.BorderThickness = new Thickness(0);
            // A focused border keeps its background, adorner and selection; only the outline is
            // removed.
            if (this.IsFocused)
            {
                return;
            }

            this.Background = Brushes.Transparent;
            this.RemoveAdorner();
            this.isSelected = false;
        }

        /// <summary>
        /// Overriden method to handle leaving focus of the CustomTextBlockControl's ContentControl functionality.
        /// </summary>
        /// <param name="e">OnLostFocus event args.</param>
        internal void LostFocus(RoutedEventArgs e)
        {
            // Public entry point for the content control to fully clear highlight, z-order,
            // adorner and selection state.
            this.OnLostFocus(e);
            this.Background = Brushes.Transparent;
            // Sends the label back to z-index 0 so it no longer sits above other canvas elements.
            Panel.SetZIndex(this, 0);
            this.RemoveAdorner();
            this.isSelected = false;
            this.timer.Stop(); //Stop the timer

            this.BorderBrush = null;
            this.BorderThickness = new Thickness(0);
        }

        #endregion Overridedn Method

        #region Private Methods

        /// <summary>
        /// This method is to enable border animation when the cursor is placed over the Text box.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">timer tick event.
        /// </param>
        private void TimerTick(object sender, EventArgs e)
        {
                // The timer keeps running while hovered, so this check repeats on every tick until
                // leave or loss of focus stops it.
                if (!IsFocused)
                {
                    if (this.DataContext is BorderDataContext context)
                    {
                        // The highlight only shows in read-only mode with animation enabled.
                        if (context != null && context.IsReadOnly && IsAnimationEnabled)
                        {
                            Background = HighlightBackgroundColor;
                            BorderBrush = Brushes.Black;
                            BorderThickness = new Thickness(1);
                        }
                    }
                }
        }

        /// <summary>
        /// This method observe when the data context is changed
        /// </summary>
        /// <param name="sender">sender </param>
        /// <param name="e">property changed event argument</param>
        private void DataContextPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Method to set the readonly property
        /// </summary>
        public void SetEditable()
        {
            if (this.DataContext is BorderDataContext context)
            {
                context.IsReadOnly = false;
            }
        }

        /// <summary>
        /// Method to add an adorner to the CustomTextControlBorder.
        /// </summary>
        /// <param name="showRect">To add an adorner to the CustomTextControlBorder.</param>
        public void AddAdorner(bool showRect = true)
        {
            if (IsDragEnabled)
            {
                // GetAdornerLayer returns null when there is no adorner layer among the ancestors,
                // and Add is then called on null.
                this.myAdornerLayer = AdornerLayer.GetAdornerLayer(this);
                this.myAdornerLayer.Add(new SimpleTextBoxAdorner(this, showRect));
            }
        }

        /// <summary>
        /// Method to remove the adorner
        /// </summary>
        public void RemoveAdorner()
        {
            // Removes every adorner on this element, not only those added by AddAdorner.
            var adornerLayer = AdornerLayer.GetAdornerLayer(this);
            if (adornerLayer != null)
            {
                var adorners = adornerLayer.GetAdorners(this);
                if (adorners != null)
                {
                    // GetAdorners returns an array, so removing items from the layer inside this
                    // loop does not break the loop.
                    foreach (var adorner in adorners)
                    {
                        adornerLayer.Remove(adorner);
                    }
                }
            }
        }

        /// <summary>
        /// Method to Remove the style
        /// </summary>
        internal void RemoveTextBlockStyle()
        {
            this.BorderBrush = null;
            this.BorderThickness = new Thickness(0);
        }

        #endregion Private Methods

        #region INotifyPropertyChanged
        /// <summary>
        /// Event to notify if the Text property gets changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// function to notify if the specifed property is changed by calling it as per the changed property.
        /// </summary>
        /// <param name="info">The name of the property changed.</param>
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion
    }
}
