/*
 * Chooses the data template for each settings panel item from its IsExpandable flag.
 */
using System.Windows;
using System.Windows.Controls;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel
{
    public class SettingItemDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ExpandableTemplate { get; set; }
        public DataTemplate NotExpandableTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // With no container, or for an item that is not a settings panel item, no template is
            // returned; otherwise true gives ExpandableTemplate and false gives
            // NotExpandableTemplate.
            return container == null
                ? null
                : item is ISettingsPanelItemViewModel settingsPanel
                    ? settingsPanel.IsExpandable
                        ? ExpandableTemplate
                        : NotExpandableTemplate
                    : null;
        }
    }
}
