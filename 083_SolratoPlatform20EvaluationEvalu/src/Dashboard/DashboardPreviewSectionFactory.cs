/*
 * Builds a read-only preview section that describes dashboard panel settings from template models.
 * For each identifier in the default order, it finds the matching template and emits three rows:
 * visible, row index and column index, each labelled with the provider's display name. A final row
 * lists every template's display name, comma separated, in the order of the template list.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard.Template;
    using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;

    public static class DashboardPreviewSectionFactory
    {
        public static PreviewSection CreateSection(IEnumerable<string> dashboardDefaultOrderIdentifiers, List<DashboardElementGuiStateTemplateModel> dashboardElementGuiStateTemplateModels, IDashboardDisplayNameProvider displayNameProvider)
        {
            var previewRows = new List<PreviewRow>();
            foreach (string dashboardDefaultOrderIdentifier in dashboardDefaultOrderIdentifiers)
            {
                // Single throws if no template, or more than one template, has this identifier, so
                // every default identifier must occur exactly once in the template list. Templates
                // that are absent from the default order get no rows here.
                var dashboardElementGuiStateTemplateModel = dashboardElementGuiStateTemplateModels.Single(s => s.Identifier.Equals(dashboardDefaultOrderIdentifier));
                previewRows.Add(DashboardVisiblePreviewRow(dashboardElementGuiStateTemplateModel, displayNameProvider));
                previewRows.Add(DashboardRowIndexPreviewRow(dashboardElementGuiStateTemplateModel, displayNameProvider));
                previewRows.Add(DashboardColumnIndexPreviewRow(dashboardElementGuiStateTemplateModel, displayNameProvider));
            }

            // Panel order follows the order of the template list, not the default order used
            // above. With two templates displayed as A and B, it reads "A, B".
            previewRows.Add(new PreviewRow("Panel order",
                string.Join(", ",
                    dashboardElementGuiStateTemplateModels.Select(g => displayNameProvider.GetDisplayName(g.Identifier)))));
                
            return new PreviewSection("Panel settings", previewRows.ToArray());
        }

        private static PreviewRow DashboardVisiblePreviewRow(DashboardElementGuiStateTemplateModel dashboardElementGuiStateTemplateModel, IDashboardDisplayNameProvider displayNameProvider)
        {
            var dashboardNameText = $"{displayNameProvider.GetDisplayName(dashboardElementGuiStateTemplateModel.Identifier)} visible";
            return new PreviewRow(dashboardNameText, dashboardElementGuiStateTemplateModel.IsVisible);
        }

        private static PreviewRow DashboardRowIndexPreviewRow(DashboardElementGuiStateTemplateModel dashboardElementGuiStateTemplateModel, IDashboardDisplayNameProvider displayNameProvider)
        {
            var dashboardNameText = $"{displayNameProvider.GetDisplayName(dashboardElementGuiStateTemplateModel.Identifier)} row index";
            // Indices are formatted with the current culture, so the preview text can differ
            // between user locales.
            return new PreviewRow(dashboardNameText, dashboardElementGuiStateTemplateModel.RowIndex.ToString(CultureInfo.CurrentCulture));
        }

        private static PreviewRow DashboardColumnIndexPreviewRow(DashboardElementGuiStateTemplateModel dashboardElementGuiStateTemplateModel, IDashboardDisplayNameProvider displayNameProvider)
        {
            var dashboardNameText = $"{displayNameProvider.GetDisplayName(dashboardElementGuiStateTemplateModel.Identifier)} column index";
            return new PreviewRow(dashboardNameText, dashboardElementGuiStateTemplateModel.ColumnIndex.ToString(CultureInfo.CurrentCulture));
        }
    }
}
