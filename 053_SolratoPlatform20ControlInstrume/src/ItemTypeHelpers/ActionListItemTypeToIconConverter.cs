/*
 * Converts an action list item's type into an icon resource for WPF bindings by looking up a key
 * in the application resources. Each listed type gets a fixed key, and any value the switch does
 * not name gets the same generic settings icon as Unknown.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.ItemTypeHelpers
{
    public class ActionListItemTypeToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The incoming value is unboxed directly to ActionListItemType, so a binding must
            // supply that enum; TryFindResource returns null rather than throwing when a key is
            // missing.
            switch ((ActionListItemType)value)
            {
                case ActionListItemType.ChangeSolutions:
                    return Application.Current.TryFindResource("ChangeSolutionIconSm");
                case ActionListItemType.Unknown:
                    return Application.Current.TryFindResource("Settings2IconSm");
                case ActionListItemType.MethodBuilderRun:
                    return Application.Current.TryFindResource("MethodIconSm");
                case ActionListItemType.Immobilization:
                    // Immobilization is the only key here ending in Lg; the rest end in Sm or
                    // carry no size suffix.
                    return Application.Current.TryFindResource("ImmobilizationIconLg");
                case ActionListItemType.SetAnalysisTemperature:
                    return Application.Current.TryFindResource("SetTemperatureIconSm");
                // Shares its icon key with SetAnalysisTemperature, so both temperature actions
                // look the same.
                case ActionListItemType.SetTrayTemperature:
                    return Application.Current.TryFindResource("SetTemperatureIconSm");
                case ActionListItemType.SystemCheck:
                    return  Application.Current.TryFindResource("SystemCheckIconSm");
                case ActionListItemType.ChangeChip:
                    return Application.Current.TryFindResource("ChangeChipIconSm");
                case ActionListItemType.Refresh:
                    return Application.Current.TryFindResource("RefreshSolutionsIconSm");
                case ActionListItemType.Desorb:
                    return Application.Current.TryFindResource("DesorbIconSm");
                case ActionListItemType.DesorbAndSanitize:
                    return Application.Current.TryFindResource("DesorbSanitizeIconSm");
                case ActionListItemType.Normalize:
                    return Application.Current.TryFindResource("NormalizeIconSm");
                case ActionListItemType.Shutdown:
                    return Application.Current.TryFindResource("ShutDownIconSm");
                case ActionListItemType.Wait:
                    return Application.Current.TryFindResource("WaitToolIcon");
                case ActionListItemType.BufferConfiguration:
                    return Application.Current.TryFindResource("BufferConfigurationToolIcon");
                case ActionListItemType.ImmobilizationCheckpoint:
                    return Application.Current.TryFindResource("ImmobilizationCheckpointIcon");
                case ActionListItemType.InteractiveRun:
                    return Application.Current.TryFindResource("InteractiveRunIconSm");
            }
            // Reached for any enum value without a case above; returning the same key as Unknown
            // means such items show the generic icon instead of failing.
            return Application.Current.TryFindResource("Settings2IconSm");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
