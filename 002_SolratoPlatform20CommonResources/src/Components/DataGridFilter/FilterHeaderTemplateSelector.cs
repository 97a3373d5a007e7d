/*
 * Chooses a DataGrid column header template from the type of the column's filter context, with
 * separate keys for checkbox, date and text filters and a default header for everything else.
 */
using System.Windows;
using System.Windows.Controls;

namespace Solrato.Platform20.Common.Resources.Components.DataGridFilter
{
    public class FilterHeaderTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Without a FrameworkElement container or an item, null is returned; the FindResource
            // calls below throw when a key cannot be found from the container.
            if (!(container is FrameworkElement element) || item == null) return null;
            var headerInfo = item as IFilterColumn;
            if (headerInfo != null)
            {
                if (headerInfo.FilterContext is FilterCheckBoxViewModel)
                {
                    return element.FindResource("CheckBoxFilterHeader") as DataTemplate;
                }

                if (headerInfo.FilterContext is FilterDateTimeViewModel)
                {
                    return element.FindResource("DateFilterHeader") as DataTemplate;
                }

                if (headerInfo.FilterContext is FilterTextViewModel)
                {
                    return element.FindResource("TextFilterHeader") as DataTemplate;
                }

                return element.FindResource("DefaultColumnHeader") as DataTemplate;
            }

            return element.FindResource("DefaultColumnHeader") as DataTemplate;
        }
    }
}
