/*
 * Maps a method item kind to an icon resource for WPF bindings. Each key is looked up in the
 * application's resources through TryFindResource, which returns null instead of throwing when a
 * key is missing. A given kind always gets the same key, and kinds without a case share a cloud
 * fallback icon. Conversion works in one direction only.
 */
namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Views.EvaluationMethodDialog
{
	using System;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Data;
	using EvaluationManagement.EvaluationMethods;

	public class MethodItemTypeToIconConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The value is unboxed directly to MethodItemType. A null value raises
			// NullReferenceException and a boxed value of another type raises
			// InvalidCastException, both before any resource lookup.
			switch ((MethodItemType) value)
			{
				case MethodItemType.ReportPoint:
					return Application.Current.TryFindResource("ReportPointsIconLg");

				case MethodItemType.SolventCorrection:
					return Application.Current.TryFindResource("SolventCorrectionIconSm");

				case MethodItemType.Plot:
					return Application.Current.TryFindResource("PlotSm");

				case MethodItemType.Sensorgram:
					return Application.Current.TryFindResource("SensorgramIconSm");

				case MethodItemType.KineticsAffinity:
					return Application.Current.TryFindResource("KineticsAndAffinityIconSm");

				case MethodItemType.Kinetics:
					return Application.Current.TryFindResource("KineticsIconSm");

				case MethodItemType.Affinity:
					return Application.Current.TryFindResource("AffinitySm");

				case MethodItemType.Concentration:
					return Application.Current.TryFindResource("ConcentrationIcon");

				case MethodItemType.Properties:
					return Application.Current.TryFindResource("SettingsAndPropertiesIconSm");

				case MethodItemType.VariableEditor:
					return Application.Current.TryFindResource("VariableTableSm");

				case MethodItemType.Marker:
					return Application.Current.TryFindResource("CurveMarkersIconLg");

				case MethodItemType.ExportToSpreadsheet:
					return Application.Current.TryFindResource("ExportToExcell");

				case MethodItemType.ExportToPresentation:
					return Application.Current.TryFindResource("ExportToPowerPoint");

				case MethodItemType.ExportToPdf:
					return Application.Current.TryFindResource("ExportToPdf");

				case MethodItemType.EpitopeBinning:
					return Application.Current.TryFindResource("EpitopeBinningItemIcon");
			}

			// Any enum value without a case above ends up here, including numbers that name no
			// member, such as (MethodItemType)999.
			return Application.Current.TryFindResource("CloudIconSm");
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Any TwoWay or OneWayToSource binding that uses this converter throws here when the
			// target value changes.
			throw new NotImplementedException();
		}
	}
}
