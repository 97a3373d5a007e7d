/*
 * Picks the button template for a dialog command button view model. When the item reports
 * IsDefault it gets DefaultButtonTemplate, otherwise StandardButtonTemplate; any other item,
 * including null, throws ArgumentNullException.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Solrato.Platform20.Common.Resources.DialogService
{
    public class DialogCommandButtonTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DefaultButtonTemplate { get; set; }

        public DataTemplate StandardButtonTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (!(item is Solrato.Platform20.Common.ViewModels.DialogCommandButtonViewModel button))
            {
                throw new ArgumentNullException(nameof(item));
            }

            return button.IsDefault ? DefaultButtonTemplate : StandardButtonTemplate;
        }
    }
}
