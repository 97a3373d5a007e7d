/*
 * Maps an export item type to an icon resource found in the running application's resources, for
 * use in WPF bindings. Each listed type has its own resource key, and any other value falls back
 * to a cloud icon. Conversion runs one way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Views.EvaluationExport
{
    public class ExportItemTypeToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast expects the bound value to be an ExportItemType, so null or
            // another type throws here instead of reaching the fallback.
            var itemType = (ExportItemType)value;

            switch (itemType)
            {
                case ExportItemType.AuditTrail:
                    // TryFindResource returns null rather than throwing when a key is not found,
                    // so a missing resource yields no icon.
                    return Application.Current.TryFindResource("AuditTrailIcon");
                case ExportItemType.Properties:
                    return Application.Current.TryFindResource("SettingsAndPropertiesIconSm");
                case ExportItemType.ReportPoint:
                    return Application.Current.TryFindResource("ReportPointsIconLg");
                case ExportItemType.SolventCorrection:
                    return Application.Current.TryFindResource("SolventCorrectionIconSm");

                case ExportItemType.Plot:
                    return Application.Current.TryFindResource("PlotSm");
                case ExportItemType.Sensorgram:
                    return Application.Current.TryFindResource("SensorgramIconSm");
                case ExportItemType.KineticsAffinity:
                    return Application.Current.TryFindResource("KineticsAndAffinityIconSm");
                case ExportItemType.Kinetics:
                    return Application.Current.TryFindResource("KineticsIconSm");
                case ExportItemType.Affinity:
                    return Application.Current.TryFindResource("AffinitySm");
                case ExportItemType.Concentration:
                    return Application.Current.TryFindResource("ConcentrationIcon");
                case ExportItemType.EpitopeBinning:
                    return Application.Current.TryFindResource("EpitopeBinningItemIcon");

                // Any enum value not listed above, including an undefined numeric value, shows the
                // generic cloud icon.
                default:
                    return Application.Current.TryFindResource("CloudIconSm");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Icons cannot be mapped back to a type, so a two-way binding through this converter
            // fails here.
            throw new NotImplementedException();
        }
    }
}
