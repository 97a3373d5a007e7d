/*
 * Shows the used report point definitions as one method item. The title counts the used
 * definitions, and the rows wrap each used definition in a read-only row view model.
 */
namespace Solrato.Platform20.Evaluation.ReportPointDefinitionsEditor.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
    using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;

    public class ReportPointDefinitionsPreviewViewModel : EvaluationMethodItemViewModel
    {
        private const string NameConstant = "Report points";

        private IEnumerable<ReportPointDefinitionModel> Model { get; set; }

        public IEnumerable<ReportPointDefinitionViewModel> Rows { get; private set; }

        public ReportPointDefinitionsPreviewViewModel(IReadOnlyCollection<ReportPointDefinitionModel> model, IEvaluationMethodItemViewModelCallback callback) : 
            base(NameConstant + ": " + PassThroughNonNull(model).Count(r => r.IsUsed).ToString(CultureInfo.CurrentCulture), MethodItemType.ReportPoint, callback)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            // Copied to a new list, so later additions or removals in the caller's collection do
            // not change these rows.
            Model = model.ToList();
            Rows = Model.Where(r => r.IsUsed).Select(r => new ReportPointDefinitionViewModel(r)).ToList();
        }

        private static IEnumerable<ReportPointDefinitionModel> PassThroughNonNull(IEnumerable<ReportPointDefinitionModel> model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            return model;
        }
    }
}
