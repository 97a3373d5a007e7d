/*
 * Builds the read-only summary rows for a blank subtraction template: a labelled blank row
 * followed by unlabelled rows for search scope and search dimension. The display names come from
 * the same view models the settings editor uses.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.Template
{
    public class BlankSubtractionSettingsPreviewViewModel : PropertyChangedNotifier
    {
        private BlankSubtractionSettingsTemplateModel Model { get; set; }
        private bool MedianOfNearest { get; set; }

        public BlankSubtractionSettingsPreviewViewModel(BlankSubtractionSettingsTemplateModel model, bool medianOfNearest)
        {
            this.Model = model;
            this.MedianOfNearest = medianOfNearest;
        }

        public IEnumerable<PreviewRow> CreateRows()
        {
            var templateKey = this.Model.SelectedBlankDefinitionTypeKey;
            // A missing type key shows as (None); otherwise the name is composed from the key's
            // types, solution, ignore-solution flag and concentration.
            yield return new PreviewRow("Blank", templateKey == null ? "(None)" : 
                BlankDefinitionChoiceViewModel.GetDisplayName(templateKey.BlankDefinitionTypes, templateKey.Solution, 
                    templateKey.IsIgnoreSolution, templateKey.Concentration));
            // The median flag is passed through so the scope's display name can depend on it.
            yield return new PreviewRow(string.Empty, new BlankDefinitionSearchScopeViewModel(this.Model.SelectedBlankDefinitionSearchScope, this.MedianOfNearest).DisplayName);
            yield return new PreviewRow(string.Empty, new BlankDefinitionSearchDimensionViewModel(this.Model.SelectedBlankDefinitionSearchDimension).DisplayName);
        }
    }
}
