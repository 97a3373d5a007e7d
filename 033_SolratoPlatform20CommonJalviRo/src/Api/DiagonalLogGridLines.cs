/*
 * A behavior that, while attached to a Chart, turns on the chart's diagonal grid lines and feeds
 * its Unit into the diagonals layer through a binding. Detaching turns the lines off and removes
 * that binding, undoing both steps of OnAttached.
 */
using Solrato.Platform20.Common.JalviRo.Component.Layers;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;
using System.Windows.Media;

namespace Solrato.Platform20.Common.JalviRo.Api
{
	public class DiagonalLogGridLines : Behavior<Chart>
	{
		public static readonly DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(SolidColorBrush), typeof(DiagonalLogGridLines));

		public static readonly DependencyProperty UnitProperty = DependencyProperty.Register("Unit", typeof(string), typeof(DiagonalLogGridLines));

		public SolidColorBrush Color
		{
			get
			{
                return (SolidColorBrush)GetValue(ColorProperty);
			}
			set
			{
				SetValue(ColorProperty, value);
			}
		}

		public string Unit
		{
			get
			{
				return (string)GetValue(UnitProperty);
			}
			set
			{
				SetValue(UnitProperty, value);
			}
		}

		protected override void OnAttached()
		{
			base.OnAttached();
			base.AssociatedObject.Diagonals.ShowDiagonalGridLines = true;
			// A one-way binding, rather than a copied value, lets later changes to Unit reach the
			// layer for as long as the behavior stays attached.
			BindingOperations.SetBinding(base.AssociatedObject.Diagonals, DiagonalGridLinesLayer.DiagonalGridLinesUnitProperty, new Binding
			{
				Path = new PropertyPath("Unit"),
				Source = this,
				Mode = BindingMode.OneWay
			});
		}

		protected override void OnDetaching()
		{
			// Runs before base.OnDetaching so that AssociatedObject still refers to the chart.
			base.AssociatedObject.Diagonals.ShowDiagonalGridLines = false;
			BindingOperations.ClearBinding(base.AssociatedObject.Diagonals, DiagonalGridLinesLayer.DiagonalGridLinesUnitProperty);
			base.OnDetaching();
		}
	}
}
