using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace Solrato.Platform20.Common.Resources.Components
{
	public class HorizontalSplitPanel : UserControl, System.Windows.Markup.IComponentConnector
	{
		#region Fields

		public static readonly DependencyProperty TopContentProperty =
			DependencyProperty.Register("TopContent", typeof (UIElement), typeof (HorizontalSplitPanel), new PropertyMetadata(null));

		public static readonly DependencyProperty BottomContentProperty =
			DependencyProperty.Register("BottomContent", typeof (UIElement), typeof (HorizontalSplitPanel), new PropertyMetadata(null));

		public static readonly DependencyProperty SplitModeProperty =
			DependencyProperty.Register("SplitMode", typeof (HorizontalSplitMode), typeof (HorizontalSplitPanel),
			                            new PropertyMetadata(new HorizontalSplitMode(true, true), SplitModeChanged));

		public static readonly DependencyProperty SplitSizeProperty =
			DependencyProperty.Register("SplitSize", typeof (GridLength), typeof (HorizontalSplitPanel),
			                            new PropertyMetadata(OneStar(), OnSplitSettingChanged));

		public static readonly DependencyProperty SplitOffBottomProperty =
			DependencyProperty.Register("SplitOffBottom", typeof (bool), typeof (HorizontalSplitPanel), new PropertyMetadata(false, OnSplitSettingChanged));

		private bool _suspendSizeUpdate;
		private DependencyPropertyDescriptor _rowHeightPropertyDescriptor;

		[SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
		internal HorizontalSplitPanel SplitPanel;

		[SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
		internal Grid TheGrid;

		[SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
		internal RowDefinition TopRow;

		[SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
		internal RowDefinition SplitterRow;

		[SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
		internal RowDefinition BottomRow;

		[SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
		internal GridSplitter Splitter;

		private bool _contentLoaded;

		#endregion

		#region Properties

		public UIElement TopContent
		{
			get
			{
				return (UIElement) GetValue(TopContentProperty);
			}
			set
			{
				SetValue(TopContentProperty, value);
			}
		}

		public UIElement BottomContent
		{
			get
			{
				return (UIElement) GetValue(BottomContentProperty);
			}
			set
			{
				SetValue(BottomContentProperty, value);
			}
		}

		public HorizontalSplitMode SplitMode
		{
			get
			{
				return (HorizontalSplitMode) GetValue(SplitModeProperty);
			}
			set
			{
				SetValue(SplitModeProperty, value);
			}
		}

		/// <summary>
		/// Height of the Top (Left, Detail, etc) pane when both panes are open
		/// </summary>
		private GridLength MemorizedTopHeight
		{
			get;
			set;
		}

		/// <summary>
		/// Height of the bottom (Right, Summary, etc) pane when both are open
		/// </summary>
		private GridLength MemorizedBottomHeight
		{
			get;
			set;
		}

		/// <summary>
		/// Memorized splitter positions
		/// </summary>
		public GridLength SplitSize
		{
			get
			{
				return (GridLength) GetValue(SplitSizeProperty);
			}

			set
			{
				SetValue(SplitSizeProperty, value);
			}
		}

		public bool SplitOffBottom
		{
			get
			{
				return (bool) GetValue(SplitOffBottomProperty);
			}
			set
			{
				SetValue(SplitOffBottomProperty, value);
			}
		}

		#endregion

		#region Construction

		public HorizontalSplitPanel()
		{
			InitializeComponent();

			_rowHeightPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(RowDefinition.HeightProperty, typeof (RowDefinition));
			if (_rowHeightPropertyDescriptor != null)
			{
				_rowHeightPropertyDescriptor.AddValueChanged(TopRow, OnRowSizeChanged);
				_rowHeightPropertyDescriptor.AddValueChanged(BottomRow, OnRowSizeChanged);
			}
			Unloaded += HorizontalSplitPanel_Unloaded;
		}

		void HorizontalSplitPanel_Unloaded(object sender, RoutedEventArgs e)
		{
			if (_rowHeightPropertyDescriptor != null)
			{
				_rowHeightPropertyDescriptor.RemoveValueChanged(TopRow, OnRowSizeChanged);
				_rowHeightPropertyDescriptor.RemoveValueChanged(BottomRow, OnRowSizeChanged);
				_rowHeightPropertyDescriptor = null;
			}
			Unloaded -= HorizontalSplitPanel_Unloaded;
		}

		#endregion

		#region Implementation

		private static void SplitModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((HorizontalSplitPanel)d).UpdateAfterSplitModeChange((HorizontalSplitMode)e.OldValue);
		}

		private void OnRowSizeChanged(object d, EventArgs e)
		{
			if (SplitMode.ShowBoth)
			{
				SplitSize = RemoveStar(SplitOffBottom ? BottomRow.Height : TopRow.Height);
			}
		}

		private static GridLength RemoveStar(GridLength input)
		{
			return input.IsStar && input.Value > 1 ? new GridLength(input.Value) : input;
		}

		private static void OnSplitSettingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((HorizontalSplitPanel)d).UpdateAfterSplitSizeChange();
		}

		private void UpdateAfterSplitSizeChange()
		{
			if (_suspendSizeUpdate)
			{
				return;
			}
			MemorizedTopHeight = SplitOffBottom ? OneStar() : SplitSize;
			MemorizedBottomHeight = SplitOffBottom ? SplitSize : OneStar();

			UpdateRowSizes();
		}

		private void UpdateAfterSplitModeChange(HorizontalSplitMode oldSplitMode)
		{
			if (oldSplitMode.ShowBoth)
			{
				// We know the sizes of the both panels now, so memorize them for later
				MemorizedTopHeight = TopRow.Height;
				MemorizedBottomHeight = BottomRow.Height;
			}

			UpdateRowSizes();
		}

		private void UpdateRowSizes()
		{
			_suspendSizeUpdate = true;

			if (SplitMode.ShowBoth)
			{
				// Restore row heights from memorized values
				TopRow.Height = MemorizedTopHeight;
				SplitterRow.Height = GridLength.Auto;
				Splitter.IsEnabled = true;
				BottomRow.Height = MemorizedBottomHeight;
			}
			else
			{
				TopRow.Height = RowHeight(SplitMode.ShowTop);
				SplitterRow.Height = NoHeight();
				Splitter.IsEnabled = false;
				BottomRow.Height = RowHeight(SplitMode.ShowBottom);
			}

			_suspendSizeUpdate = false;
		}

		private static GridLength RowHeight(bool shown)
		{
			return shown ? OneStar() : NoHeight();
		}

		private static GridLength NoHeight()
		{
			return new GridLength(0);
		}

		private static GridLength OneStar()
		{
			return new GridLength(1, GridUnitType.Star);
		}

		#endregion

		#region InitializeComponent

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "5.0.17.0")]
		public void InitializeComponent()
		{
			if (_contentLoaded)
			{
				return;
			}
			_contentLoaded = true;
			var resourceLocater = new Uri("/Common.Resources;component/components/horizontalsplitpanel.xaml", UriKind.Relative);
			Application.LoadComponent(this, resourceLocater);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "5.0.17.0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		[SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
		void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
				case 1:
					SplitPanel = (HorizontalSplitPanel) target;
					return;
				case 2:
					TheGrid = (Grid) target;
					return;
				case 3:
					TopRow = (RowDefinition) target;
					return;
				case 4:
					SplitterRow = (RowDefinition) target;
					return;
				case 5:
					BottomRow = (RowDefinition) target;
					return;
				case 6:
					Splitter = (GridSplitter) target;
					return;
				default:
					_contentLoaded = true;
					return;
			}
		}

		#endregion
	}
}
