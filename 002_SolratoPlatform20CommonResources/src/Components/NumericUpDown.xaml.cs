using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Solrato.Platform20.Common.Resources.Components
{
	public class NumericUpDown : UserControl, System.Windows.Markup.IComponentConnector
	{
		#region Private Data

		private const Byte TimeDelayInSeconds = 3;
		public static readonly DependencyProperty IsGxPLockableProperty =
			DependencyProperty.Register("IsGxPLockable", typeof (Boolean), typeof (NumericUpDown), new UIPropertyMetadata(false));

		public static readonly DependencyProperty IsGxPLockedProperty =
			DependencyProperty.Register("IsGxPLocked", typeof (Boolean), typeof (NumericUpDown), new UIPropertyMetadata(false));

		public static readonly DependencyProperty MaxLengthProperty =
			DependencyProperty.Register("MaxLength", typeof (Int32), typeof (NumericUpDown), new UIPropertyMetadata(Int32.MaxValue));

		public static readonly DependencyProperty IsDecimalAllowedProperty =
			DependencyProperty.Register("IsDecimalAllowed", typeof (bool), typeof (NumericUpDown), new UIPropertyMetadata(false));

		public static readonly DependencyProperty DigitCountAfterDecimalProperty =
			DependencyProperty.Register("DigitCountAfterDecimal", typeof (int), typeof (NumericUpDown), new UIPropertyMetadata(Int32.MaxValue));

		public static readonly DependencyProperty ValueFormatProperty =
			DependencyProperty.Register("ValueFormat", typeof (string), typeof (NumericUpDown), new PropertyMetadata("0.00", OnValueFormatChanged));

		public static readonly DependencyProperty MinimumProperty =
			DependencyProperty.Register("Minimum", typeof (double), typeof (NumericUpDown), new PropertyMetadata(Double.MinValue, OnMinimumChanged));

		public static readonly DependencyProperty MaximumProperty =
			DependencyProperty.Register("Maximum", typeof (double), typeof (NumericUpDown), new PropertyMetadata(Double.MaxValue, OnMaximumChanged));

		public static readonly DependencyProperty IncrementProperty =
			DependencyProperty.Register("Increment", typeof (double), typeof (NumericUpDown), new PropertyMetadata(1.0, OnIncrementChanged));

		public static readonly DependencyProperty ValueProperty =
			DependencyProperty.Register("Value", typeof (double), typeof (NumericUpDown), new PropertyMetadata(Double.NaN, OnValueChanged));

		public static readonly DependencyProperty FinalValueProperty =
			DependencyProperty.Register("FinalValue", typeof (double), typeof (NumericUpDown), new PropertyMetadata(0.0, OnFinalValueChanged));

		public static readonly RoutedEvent ValueChangedEvent =
			EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Direct, typeof (RoutedPropertyChangedEventHandler<Double>),
			                                 typeof (NumericUpDown));

		private Double _currentValue;
		private readonly DispatcherTimer _timer;
		private readonly DispatcherTimer _finalValueChangeTimer;

		[SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
		internal Controls.TextBoxNumeric NumericTextBox;

		[SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
		internal Button IncreaseButton;

		[SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
		internal Button DecreaseButton;

		private bool _contentLoaded;

		#endregion

		public NumericUpDown()
		{
			InitializeComponent();
			_timer = new DispatcherTimer{Interval = TimeSpan.FromMilliseconds(200)};
			_finalValueChangeTimer = new DispatcherTimer {Interval = TimeSpan.FromSeconds(TimeDelayInSeconds)};
			_finalValueChangeTimer.Tick += FinalValueChangeTimerTick;
		}

		public bool IsGxPLockable
		{
			get
			{
				return (Boolean) GetValue(IsGxPLockableProperty);
			}
			set
			{
				SetValue(IsGxPLockableProperty, value);
			}
		}

		public bool IsGxPLocked
		{
			get
			{
				return (Boolean) GetValue(IsGxPLockedProperty);
			}
			set
			{
				SetValue(IsGxPLockedProperty, value);
			}
		}

		public int MaxLength
		{
			get
			{
				return (Int32) GetValue(MaxLengthProperty);
			}
			set
			{
				SetValue(MaxLengthProperty, value);
			}
		}

		public bool IsDecimalAllowed
		{
			get
			{
				return (bool) GetValue(IsDecimalAllowedProperty);
			}
			set
			{
				SetValue(IsDecimalAllowedProperty, value);
			}
		}

		public int DigitCountAfterDecimal
		{
			get
			{
				return (int) GetValue(DigitCountAfterDecimalProperty);
			}
			set
			{
				SetValue(DigitCountAfterDecimalProperty, value);
			}
		}

		public string ValueFormat
		{
			get
			{
				return (String) GetValue(ValueFormatProperty);
			}
			set
			{
				SetValue(ValueFormatProperty, value);
			}
		}

		public double Minimum
		{
			get
			{
				return (double) GetValue(MinimumProperty);
			}
			set
			{
				SetValue(MinimumProperty, value);
			}
		}

		public double Maximum
		{
			get
			{
				return (double) GetValue(MaximumProperty);
			}
			set
			{
				SetValue(MaximumProperty, value);
			}
		}

		public double Increment
		{
			get
			{
				return (double) GetValue(IncrementProperty);
			}
			set
			{
				SetValue(IncrementProperty, value);
			}
		}

		public double Value
		{
			get
			{
				return (double) GetValue(ValueProperty);
			}
			set
			{
				SetValue(ValueProperty, value);
			}
		}

		public double FinalValue
		{
			get
			{
				return (double) GetValue(FinalValueProperty);
			}
			set
			{
				SetValue(FinalValueProperty, value);
			}
		}

		public event RoutedPropertyChangedEventHandler<Double> ValueChanged
		{
			add
			{
				AddHandler(ValueChangedEvent, value);
			}
			remove
			{
				RemoveHandler(ValueChangedEvent, value);
			}
		}

		private static void OnValueFormatChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
		}

		private static void OnMinimumChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
		}

		private static void OnMaximumChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
		}

		private static void OnIncrementChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
		}

		private static void OnValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			var control = sender as NumericUpDown;
			if (control == null)
			{
				return;
			}
			control._currentValue = (double) args.NewValue;
			double shownValue;
			if (!double.TryParse(control.NumericTextBox.Text, out shownValue) || !shownValue.Equals(control._currentValue))
			{
				control.NumericTextBox.Text = control._currentValue.ToString(control.ValueFormat, CultureInfo.CurrentCulture);
			}
			control.OnValueChanged((double) args.OldValue, (double) args.NewValue);
		}

		private static void OnFinalValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			var control = sender as NumericUpDown;
			if (control == null)
			{
				return;
			}
			if (double.IsNaN(control.Value) || Math.Abs(control.Value - (double) args.NewValue) > 0.001)
			{
				control.Value = (double)args.NewValue;
			}
		}

		private void IncreaseButtonClick(object sender, RoutedEventArgs e)
		{
			IncreaseValue();
		}

		private void DecreaseButtonClick(object sender, RoutedEventArgs e)
		{
			DecreaseValue();
		}

		private void NumericTextBoxTextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				double numericValue;
				if (!double.TryParse(NumericTextBox.Text, out numericValue))
				{
					return;
				}
				if (_finalValueChangeTimer.IsEnabled)
				{
					_finalValueChangeTimer.Stop();
				}
				Value = numericValue;
				_finalValueChangeTimer.Start();
			}
			catch (FormatException)
			{
			}
		}

		private void NumericBoxMouseWheel(object sender, MouseWheelEventArgs e)
		{
			if (e.Delta > 0)
			{
				IncreaseValue();
			}
			else if (e.Delta < 0)
			{
				DecreaseValue();
			}
		}

		private void NumericTextBoxLostFocus(object sender, RoutedEventArgs e)
		{
			if (_finalValueChangeTimer.IsEnabled)
			{
				_finalValueChangeTimer.Stop();
			}
			FinalValue = Value;
		}
		
		private void UserControl_PreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (!Equals(e.NewFocus, this))
			{
				return;
			}
			NumericTextBox.Focus();
			e.Handled = true;
		}

		private void IncreaseButtonPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			_timer.Tick += IncreaseTimerTick;
			_timer.Start();
		}

		private void IncreaseButtonPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			_timer.Tick -= IncreaseTimerTick;
			_timer.Stop();
		}

		private void DecreaseButtonPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			_timer.Tick += DeccreaseTimerTick;
			_timer.Start();
		}

		private void DecreaseButtonPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			_timer.Tick -= DeccreaseTimerTick;
			_timer.Stop();
		}

		private void IncreaseTimerTick(object sender, EventArgs e)
		{
			IncreaseValue();
		}

		private void DeccreaseTimerTick(object sender, EventArgs e)
		{
			DecreaseValue();
		}

		private void FinalValueChangeTimerTick(object sender, EventArgs e)
		{
			_finalValueChangeTimer.Stop();
			FinalValue = Value;
		}

		public static bool IsNumber(String number)
		{
			var regex = new Regex("[^0-9.-]");
			return !regex.IsMatch(number);
		}

		private void IncreaseValue()
		{
			var increment = Value + Increment;
			if (increment >= Minimum && increment <= Maximum)
			{
				Value = increment;
			}
		}

		private void DecreaseValue()
		{
			var decrement = Value - Increment;
			if (decrement >= Minimum && decrement <= Maximum)
			{
				Value = decrement;
			}
		}

		private void OnValueChanged(double oldValue, double newValue)
		{
			var valueChangedArgs = new RoutedPropertyChangedEventArgs<double>(oldValue, newValue) {RoutedEvent = ValueChangedEvent};
			RaiseEvent(valueChangedArgs);
		}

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
			var resourceLocater = new Uri("/Common.Resources;component/components/numericupdown.xaml", UriKind.Relative);
			Application.LoadComponent(this, resourceLocater);
		}

		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "5.0.17.0")]
		internal Delegate _CreateDelegate(Type delegateType, String handler)
		{
			return Delegate.CreateDelegate(delegateType, this, handler);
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
					((NumericUpDown) (target)).LostFocus += NumericTextBoxLostFocus;
					((NumericUpDown) (target)).PreviewGotKeyboardFocus += UserControl_PreviewGotKeyboardFocus;
					return;
				case 2:
					NumericTextBox = ((Controls.TextBoxNumeric) (target));
					return;
				case 3:
					IncreaseButton = ((Button) (target));

					IncreaseButton.Click += IncreaseButtonClick;

					IncreaseButton.PreviewMouseLeftButtonDown += IncreaseButtonPreviewMouseLeftButtonDown;

					IncreaseButton.PreviewMouseLeftButtonUp += IncreaseButtonPreviewMouseLeftButtonUp;
					return;
				case 4:
					DecreaseButton = ((Button) (target));

					DecreaseButton.Click += DecreaseButtonClick;

					DecreaseButton.PreviewMouseLeftButtonDown += DecreaseButtonPreviewMouseLeftButtonDown;

					DecreaseButton.PreviewMouseLeftButtonUp += DecreaseButtonPreviewMouseLeftButtonUp;
					return;
				default:
					_contentLoaded = true;
					return;
			}
		}

		#endregion
	}
}
