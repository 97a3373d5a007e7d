/*
 * Wraps report point definitions as the report points node of the preview, titling it with the
 * count of used definitions; for example, three used out of five gives "Report points: 3". Only
 * used definitions become row view models, while the full list is kept as a private copy.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;

namespace Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.ViewModels
{
    /// <summary>
    /// Class respresents view object of the report point definitions node in the Pme Preview view.
    /// </summary>
    public class PmeReportPointDefinitionsPreviewViewModel : EvaluationMethodItemViewModel
    {
        private const string NameConstant = "Report points";

        private IEnumerable<ReportPointDefinitionModel> Model { get; set; }

        /// <summary>
        /// Gets a collection of pme report point definition view objects.
        /// </summary>
        public IEnumerable<PmeReportPointDefinitionViewModel> Rows { get; private set; }

        /// <inheritdoc />
        public PmeReportPointDefinitionsPreviewViewModel(
            IReadOnlyCollection<ReportPointDefinitionModel> model,
            IEvaluationMethodItemViewModelCallback callback)
            : base($"{NameConstant}: {PassThroughNonNull(model).Count(r => r.IsUsed).ToString(CultureInfo.CurrentCulture)}", MethodItemType.ReportPoint, callback)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            Model = model.ToList();
            // Rows is built once here, so later changes to IsUsed alter neither the rows nor the
            // count in the title.
            Rows = Model.Where(r => r.IsUsed).Select(r => new PmeReportPointDefinitionViewModel(r)).ToList();
        }

        /// <summary>
        /// Lets the null check run inside the base constructor argument, before Count would
        /// dereference a null model.
        /// </summary>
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
