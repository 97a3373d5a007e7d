/*
 * Code-behind for a thumbnail list that shares item size and minimized state with the virtualizing
 * wrap panel, keeps the row limit at one or more, and drives keyboard selection. An arrow press
 * starts a dispatcher timer whose ticks move the selection while the key stays down: almost at
 * once, then after 500 ms, then every 100 ms. Home and End go straight to the view model. Both
 * paths cast DataContext to ThumbnailListViewModel, so the view requires that view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Solrato.Platform20.Common.Resources.Controls;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Views
{
    public partial class ThumbnailListView
    {
        /// <summary>
        /// AddOwner reuses the panel's dependency property instead of registering a new one, so
        /// both use the same property identity.
        /// </summary>
        public static readonly DependencyProperty ItemWidthProperty =
            WrapPanelVirtualizingSameSize.ItemWidthProperty.AddOwner(typeof(ThumbnailListView));

        public static readonly DependencyProperty ItemHeightProperty =
            WrapPanelVirtualizingSameSize.ItemHeightProperty.AddOwner(typeof(ThumbnailListView));

        public int ItemWidth
        {
            get { return (int)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        public int ItemHeight
        {
            get { return (int)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }


        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register(
            "ItemTemplate", typeof(DataTemplate), typeof(ThumbnailListView), new PropertyMetadata(null));

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        /// <summary>
        /// Defaults to Int32.MaxValue and remeasures the control when it changes.
        /// </summary>
        public static readonly DependencyProperty MaxRowsProperty = DependencyProperty.Register(
            "MaxRows", typeof(int), typeof(ThumbnailListView), new FrameworkPropertyMetadata(Int32.MaxValue, FrameworkPropertyMetadataOptions.AffectsMeasure,
                OnMaxRowChange, CoerceMaxValue));

        private static void OnMaxRowChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // NOOP, just to trigger CoerceMaxValue when the actual value of "MaxRows" has changed.
        }

        /// <summary>
        /// Raises values below one to one: 0 or -5 becomes 1, 3 stays 3.
        /// </summary>
        private static object CoerceMaxValue(DependencyObject d, object value)
        {
            return Math.Max(MinRowCount, (int)value);
        }

        public int MaxRows
        {
            get { return (int)GetValue(MaxRowsProperty); }
            set { SetValue(MaxRowsProperty, value); }
        }

        public static readonly DependencyProperty IsMinimizedProperty =
            WrapPanelVirtualizingSameSize.IsMinimizedProperty.AddOwner(typeof(ThumbnailListView));

        public bool IsMinimized
        {
            get { return (bool)GetValue(IsMinimizedProperty); }
            set { SetValue(IsMinimizedProperty, value); }
        }

        private const int MinRowCount = 1;

        /// <summary>
        /// Tells ExecuteKeyCommand whether the next delay is the initial 500 ms one or the 100 ms
        /// repeat.
        /// </summary>
        private bool _isFirstTimerInterval = true;
        private readonly DispatcherTimer _fastKeyRepeatTimer = new DispatcherTimer();

        public ThumbnailListView()
        {
            InitializeComponent();
            _fastKeyRepeatTimer.Tick += FastKeyRepeatTick;
        }

        private void ThumbnailListView_OnGotFocus(object sender, RoutedEventArgs e)
        {
            Focus();
        }

        private void ThumbnailListView_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Marked handled after the base OnKeyDown runs, which stops ordinary routed handlers
            // further along.
            OnKeyDown(e);
            e.Handled = true;

            // Auto-repeat events are ignored because the timer produces the repeats.
            if (e.IsRepeat)
                return;

            var vm = (ThumbnailListViewModel)DataContext;

            if (e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Down || e.Key == Key.Up)
            {
                // Each fresh arrow press restarts the 500 ms-then-100 ms cadence.
                _isFirstTimerInterval = true;
                StartFastRepeat();
            }

            if (e.Key == Key.Home)
            {
                vm.KeyHome();
            }

            if (e.Key == Key.End)
            {
                vm.KeyEnd();
            }
        }

        private void StartFastRepeat()
        {
            // A 1 ms interval makes the first move happen on the next tick, almost at once.
            _fastKeyRepeatTimer.Interval = new TimeSpan(0, 0, 0, 0, 1);
            _fastKeyRepeatTimer.Start();
        }

        private void FastKeyRepeatTick(object sender, EventArgs e)
        {
            // Stopped first; it restarts only if an arrow key is still down, so releasing all
            // arrows ends the repeat.
            _fastKeyRepeatTimer.Stop();

            var vm = (ThumbnailListViewModel)DataContext;

            // One direction moves per tick, checked Right, Down, Left, Up, so holding Right and
            // Down moves only right.
            if (ExecuteKeyCommand(Key.Right, () => vm.MoveSelectionRight()))
            {
                return;
            }
            if (ExecuteKeyCommand(Key.Down, () => vm.MoveSelectionDown()))
            {
                return;
            }
            if (ExecuteKeyCommand(Key.Left, () => vm.MoveSelectionLeft()))
            {
                return;
            }
            ExecuteKeyCommand(Key.Up, () => vm.MoveSelectionUp());
        }

        private bool ExecuteKeyCommand(Key key, Action action)
        {
            if (!Keyboard.IsKeyDown(key))
            {
                return false;
            }

            action.Invoke();

            // Holding Right: a move at about 1 ms, the next 500 ms later, then one every 100 ms
            // until release.
            if (_isFirstTimerInterval)
            {
                _fastKeyRepeatTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
                _isFirstTimerInterval = false;
            }
            else
            {
                _fastKeyRepeatTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            }

            _fastKeyRepeatTimer.Start();
            return true;
        }
    }
}
