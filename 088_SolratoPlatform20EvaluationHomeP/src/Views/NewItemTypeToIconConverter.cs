/*
 * Converts an EvaluationItemType into an icon by looking up a fixed resource key in the
 * application's resources for each type. For example, Export maps to "ExportToExcell" and
 * ReportTool to "ExportToPowerPoint". Any type without its own case falls back to the
 * "CloudIconSm" key. The conversion works in one direction only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;

namespace Solrato.Platform20.Evaluation.HomePresentation.Views
{
    /// <summary>
    /// Converter for <see cref="EvaluationItemType"/> to icon <see cref="ResourceDictionary"/> string
    /// </summary>
    public class NewItemTypeToIconConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            // A null value throws here instead of falling through to the default icon, so a
            // binding whose source is unset fails loudly.
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // An unboxing cast: a value of an unrelated type, such as a string, throws
            // InvalidCastException instead of choosing an icon.
            switch ((EvaluationItemType)value)
            {
                case EvaluationItemType.EpitopeBinning:
                    // TryFindResource returns null when the key is missing, so an absent resource
                    // leaves the icon empty rather than throwing.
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
                // Catches every enum value not listed above, including values added to
                // EvaluationItemType later, which then show the cloud icon until a case is added.
                default:
                    return Application.Current.TryFindResource("CloudIconSm");
            }
        }

        /// <inheritdoc />
        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            // Throwing here means the converter only supports one-way bindings from item type to
            // icon.
            throw new NotImplementedException();
        }
    }
}
