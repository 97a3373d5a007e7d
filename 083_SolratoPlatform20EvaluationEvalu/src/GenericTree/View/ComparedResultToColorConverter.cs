/*
 * Turns a `ComparedNodeResult` into a brush taken from the application's resources, so a view can
 * colour each compared node by its result.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Solrato.Platform20.Evaluation.EvaluationManagement.GenericTree.Model;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.GenericTree.View
{
    public class ComparedResultToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null binding value yields null, so the binding target gets no brush.
            if (value == null)
            {
                return null;
            }

            // This unboxing throws `InvalidCastException` if the binding supplies anything other
            // than a boxed `ComparedNodeResult`.
            var nodeResult = (ComparedNodeResult) value;
            switch (nodeResult)
            {
                // `None` and `Equal` share the same brush. `TryFindResource` returns null when a
                // key is not found, so a missing key leaves the target without a brush instead of
                // throwing.
                case ComparedNodeResult.None:
                case ComparedNodeResult.Equal:
                    return Application.Current.TryFindResource("WhiteBrush");
                case ComparedNodeResult.NotEqual:
                    return Application.Current.TryFindResource("Extended22Brush");
                case ComparedNodeResult.Added:
                    return Application.Current.TryFindResource("Extended20Brush");
                case ComparedNodeResult.Removed:
                    return Application.Current.TryFindResource("Extended18Brush");
                default:
                    throw new ArgumentOutOfRangeException(nameof(value), value, null);
            }
        }

        /// <summary>
        /// Binding is one way only; converting a brush back to a result throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
