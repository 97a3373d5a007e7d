/*
 * Main application window. Its attached Closing property lets a command be bound to window
 * closing: setting the property hooks the window's Closing event, and clearing it unhooks the
 * event. A preview mouse handler dismisses notifications when the user clicks outside the
 * notification area, and it shows the unlock view while the shell is locked.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using Solrato.Platform20.Control.ViewModels;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Control.Interfaces;

namespace Solrato.Platform20.Control.Views
{
    [Export]
    public partial class ShellView : Window
    {
        public static readonly DependencyProperty ClosingProperty = DependencyProperty.RegisterAttached("Closing",
              typeof(ICommand),
              typeof(ShellView),
              new UIPropertyMetadata(ClosingChanged));

        public static readonly DependencyProperty CancelClosingProperty =
            DependencyProperty.RegisterAttached("CancelClosing",
              typeof(ICommand),
              typeof(ShellView));

        public ShellView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns null when the data context is not a ShellViewModel.
        /// </summary>
        internal ShellViewModel ViewModel
        {

            get
            {
                return DataContext as ShellViewModel;
            }
            set
            {
                DataContext = value;
            }
        }

        /// <summary>
        /// All four accessors throw ArgumentNullException for a null target instead of reading or
        /// writing the property.
        /// </summary>
        public static ICommand GetClosing(DependencyObject obj)
        {
            if(obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            return (ICommand)obj.GetValue(ClosingProperty);
        }

        public static void SetClosing(DependencyObject obj, ICommand value)
        {
            if(obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            obj.SetValue(ClosingProperty, value);
        }

        public static ICommand GetCancelClosing(DependencyObject obj)
        {
            if(obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            return (ICommand)obj.GetValue(CancelClosingProperty);
        }

        public static void SetCancelClosing(DependencyObject obj, ICommand value)
        {
            if(obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            obj.SetValue(CancelClosingProperty, value);
        }

        /// <summary>
        /// Only Window targets are handled. A non-null command subscribes WindowClosing, and null
        /// unsubscribes it.
        /// </summary>
        private static void ClosingChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var window = target as Window;

            if(window != null)
            {
                if(e.NewValue != null)
                {
                    window.Closing += WindowClosing;
                }
                else
                {
                    window.Closing -= WindowClosing;
                }
            }
        }

        /// <summary>
        /// Without a Closing command the window closes normally. Otherwise the command runs when it
        /// can execute, and the close is cancelled when it cannot.
        /// </summary>
        private static void WindowClosing(object sender, CancelEventArgs e)
        {
            var closing = GetClosing(sender as Window);

            if(closing != null)
            {
                if(closing.CanExecute(null))
                {
                    closing.Execute(null);
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }

        //makes the integration notification area a light dismissable area
        private void ShellViewOnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A click outside the notification area dismisses notifications. Because Handled stays
            // false, the click still reaches its target.
            if(!NotificationArea.IsMouseOver)
            {
                ViewModel.CloseNotifications();
                e.Handled = false;
            }

            // While the shell is locked, any left click in the window brings up the unlock view.
            if (ViewModel.IsLocked == true)
            {
                ViewModel.SoftwareUnlockViewModel.Show();
            }
        }
    }
}
