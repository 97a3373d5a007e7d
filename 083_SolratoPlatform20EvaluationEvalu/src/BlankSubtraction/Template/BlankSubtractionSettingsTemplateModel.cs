/*
 * Plain data holder for template-level blank subtraction settings; a null type key is read by the
 * applier and preview as no blank selected.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding.Template;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.Template
{
    public class BlankSubtractionSettingsTemplateModel
    {
        public BlankDefinitionSearchDimension SelectedBlankDefinitionSearchDimension { get; set; }

        public BlankDefinitionSearchScope SelectedBlankDefinitionSearchScope { get; set; }

        public BlankDefinitionTypeKeyTemplateModel SelectedBlankDefinitionTypeKey { get; set; }
    }
}
