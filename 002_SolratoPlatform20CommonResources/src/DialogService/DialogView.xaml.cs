/*
 * Hosts any dialog view model in a window and lets the view model close or raise the window
 * through events. When the DataContext changes, the RequestClosed and RequestBringToFront
 * subscriptions move to the new view model. On RequestClosed, the window unsubscribes, copies the
 * view model's DialogResult if it was shown modally, and closes unless a close is already under
 * way. Closing from the window itself runs the view model's WindowCloseCommand first.
 */
namespace Solrato.Platform20.Common.Resources.DialogService
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Windows;
    using Solrato.Platform20.Common.DialogService;

    #endregion

    /// <summary>
    /// Interaction logic for DialogView.xaml
    /// </summary>
    public partial class DialogView
    {
        private IDialogViewModel _viewModel;
        /// <summary>
        /// Starts true and is cleared only by Show, so windows opened with ShowDialog count as
        /// modal; WPF accepts DialogResult only on such windows.
        /// </summary>
        private bool _isModal = true;
        private bool _isClosing;

        public DialogView()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
        }

        /// <summary>
        /// Hides Window.Show, so it runs only when called through a DialogView reference.
        /// </summary>
        public new void Show()
        {
            _isModal = false;
            base.Show();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (_viewModel != null)
            {
                _viewModel.RequestClosed  -= RequestClosed;
                _viewModel.RequestBringToFront -= RequestBringToFront;
            }

            // DataContext must be null or an IDialogViewModel; the cast throws otherwise.
            _viewModel = (IDialogViewModel)DataContext;

            if (_viewModel != null)
            {
                _viewModel.RequestClosed  += RequestClosed;
                _viewModel.RequestBringToFront += RequestBringToFront;
            }
        }

        private void RequestBringToFront(object sender, EventArgs e)
        {
            this.Activate();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            _isClosing = true;
            _viewModel.WindowCloseCommand?.Execute(null);
            base.OnClosing(e);
        }

        /// <summary>
        /// Handlers are removed before DialogResult is set, because setting it closes a modal
        /// window. OnClosing then sets _isClosing, so the check below skips a second Close, and any
        /// RequestClosed raised during that close no longer reaches this handler.
        /// </summary>
        private void RequestClosed(object sender, EventArgs e)
        {
            DataContextChanged -= OnDataContextChanged;

            if (_viewModel != null)
            {
                _viewModel.RequestClosed -= RequestClosed;
                _viewModel.RequestBringToFront -= RequestBringToFront;
                if (_isModal)
                {
                    DialogResult = _viewModel.DialogResult;
                }
            }

            if (!_isClosing)
            {
                Close();
            }
        }

        private void DialogView_OnGotFocus(object sender, RoutedEventArgs e)
        {
            _viewModel.OnGotFocus();
        }
    }
}
