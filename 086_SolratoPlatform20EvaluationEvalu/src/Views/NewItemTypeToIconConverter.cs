/*
 * Picks an icon resource for each evaluation item kind in WPF bindings. Keys are resolved against
 * Application.Current resources with TryFindResource, which returns null for a key it cannot find.
 * Several keys are also used by the method item converter. Kinds without a case fall back to a
 * cloud icon, and only the forward direction is supported.
 */
namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Views
{
	using System;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Data;
	using EvaluationManagement.Item;

	public class NewItemTypeToIconConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Unlike the method item converter, this one rejects null up front with
			// ArgumentNullException. A non-null value of another type still fails at the cast
			// below with InvalidCastException.
			if (value == null) throw new ArgumentNullException("value");

			switch ((EvaluationItemType) value)
			{
				case EvaluationItemType.EpitopeBinning:
					return Application.Current.TryFindResource("EpitopeBinningItemIcon");

				case EvaluationItemType.Concentration:
					return Application.Current.TryFindResource("ConcentrationIcon");

				case EvaluationItemType.Sensorgram:
					return Application.Current.TryFindResource("SensorgramIconLg");

				case EvaluationItemType.Plot:
					return Application.Current.TryFindResource("PlotLg");

				case EvaluationItemType.Affinity:
					return Application.Current.TryFindResource("AffinityLg");

				case EvaluationItemType.Kinetic:
					return Application.Current.TryFindResource("KineticsIconLg");

				case EvaluationItemType.KineticsAndAffinity:
					return Application.Current.TryFindResource("KineticsAndAffinityIconLg");

				case EvaluationItemType.CreateMethod:
					return Application.Current.TryFindResource("CreateMethodLg");

				case EvaluationItemType.VariableTable:
					return Application.Current.TryFindResource("VariableTableLg");

				// Export, ReportTool and ReportToolPdf reuse the spreadsheet, presentation and PDF
				// keys that the method item converter also uses, so replacing those resources
				// changes the icons in both places.
				case EvaluationItemType.Export:
					return Application.Current.TryFindResource("ExportToExcell");

				case EvaluationItemType.ReportTool:
					return Application.Current.TryFindResource("ExportToPowerPoint");

				case EvaluationItemType.ReportToolPdf:
					return Application.Current.TryFindResource("ExportToPdf");

				case EvaluationItemType.ReportPoints:
					return Application.Current.TryFindResource("ReportPointsIconLg");

				case EvaluationItemType.SolventCorrection:
					return Application.Current.TryFindResource("SolventCorrectionIconLg");

				case EvaluationItemType.Properties:
					return Application.Current.TryFindResource("SettingsAndPropertiesIconLg");

				case EvaluationItemType.CurveMarkerDefinition:
					return Application.Current.TryFindResource("CurveMarkersIconLg");

				case EvaluationItemType.AuditTrail:
					return Application.Current.TryFindResource("AuditTrailIcon");

				case EvaluationItemType.ExportXmlOrJson:
					return Application.Current.TryFindResource("ExportToXml");

				case EvaluationItemType.PredictionModels:
					return Application.Current.TryFindResource("PredictionModelsIcon");
			}

			// Any EvaluationItemType value without a case above gets this cloud icon, so a newly
			// added enum member shows it until someone adds a case for it.
			return Application.Current.TryFindResource("CloudIconSm");
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Throws for any binding that writes back, so bindings using this converter must stay
			// OneWay or OneTime.
			throw new NotImplementedException();
		}
	}
}
