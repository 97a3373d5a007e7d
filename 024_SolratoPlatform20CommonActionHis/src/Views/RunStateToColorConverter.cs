/*
 * Maps a RunState to a brush found by key in the current application's resources, for use in
 * one-way bindings. Running, Failed, Aborted and Ready each have their own key, and any other
 * state falls back to the primary text brush. Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.ActionHistory.Views
{
    public class RunStateToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws on null or on a value that is not a RunState.
            var runState = (RunState) value;

            switch (runState)
            {
                case RunState.Running:
                {
                    // TryFindResource returns null rather than throwing when no resource has the
                    // key.
                    return Application.Current.TryFindResource("RunStateRunningBrush");
                }

                case RunState.Failed:
                {
                    return Application.Current.TryFindResource("RunStateFailedBrush");
                }

                case RunState.Aborted:
                {
                    return Application.Current.TryFindResource("RunStateAbortedBrush");
                }

                case RunState.Ready:
                {
                    return Application.Current.TryFindResource("RunStateReadyBrush");
                }

                default:
                {
                    return Application.Current.TryFindResource("TextPrimaryOverLightBrush");
                }
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Throws on every call, so the converter only works for bindings that never write
            // back.
            throw new NotSupportedException();
        }
    }
}
