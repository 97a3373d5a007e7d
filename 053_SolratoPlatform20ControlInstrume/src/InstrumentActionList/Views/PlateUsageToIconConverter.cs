/*
 * Maps a PlateUsage value to an application-level icon resource, so one-needle and eight-needle
 * trays, and which plates are present, each get their own icon.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.ViewModels;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.Views
{
    public class PlateUsageToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value falls back to the full-tray icon, which is the same result as
            // EightNeedleBoth and the default branch.
            if (value == null)
            {
                // TryFindResource returns null instead of throwing when a key is missing, so a
                // missing icon leaves the bound target empty.
                return Application.Current.TryFindResource("TrayIcon");
            }

            // Unboxing needs a boxed PlateUsage; a boxed value of any other type throws
            // InvalidCastException here.
            switch ((PlateUsage)value)
            {
                case PlateUsage.EightNeedleBoth:
                    return Application.Current.TryFindResource("TrayIcon");
                case PlateUsage.EightNeedleLeftOnly:
                    return Application.Current.TryFindResource("TrayLeftPlateOnlyIcon");
                case PlateUsage.EightNeedleRightOnly:
                    return Application.Current.TryFindResource("TrayRightPlateOnlyIcon");
                case PlateUsage.None:
                    return Application.Current.TryFindResource("TrayNoPlateIcon");
                case PlateUsage.OneNeedleBoth:
                    return Application.Current.TryFindResource("TrayIcon1Needle");
                case PlateUsage.OneNeedleLeftOnly:
                    return Application.Current.TryFindResource("TrayLeftPlateOnlyIcon1Needle");
                case PlateUsage.OneNeedleRightOnly:
                    return Application.Current.TryFindResource("TrayRightPlateOnlyIcon1Needle");
                default:
                    return Application.Current.TryFindResource("TrayIcon");
            }
        }

        /// <summary>
        /// Conversion is one-way, so bindings that use this converter must not write back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
