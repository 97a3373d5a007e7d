/*
 * Builds the template preview entry for solvent correction. The entry has a title saying whether
 * correction is performed and preview rows made from a table. That table has a section with the
 * perform-correction flag plus caption sections for the solvent correction chart and the
 * sensorgram chart.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models.Template;
using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels.Template
{
    public class SolventCorrectionPreviewViewModel : EvaluationMethodItemViewModel, IPreviewTableViewModel
    {
        private const string NameConstant = "Solvent correction";

        private SolventCorrectionTemplateModel Model { get; }

        public IEnumerable<IPreviewDataGridRow> Rows { get; }

        /// <summary>
        /// The title reads, for example, "Solvent correction: Yes", or "Solvent correction: Not
        /// performed" when the flag is off.
        /// </summary>
        public SolventCorrectionPreviewViewModel(
            [NotNull] SolventCorrectionTemplateModel model,
            [NotNull] PreviewDataGridRowsFactory previewDataGridRowsFactory,
            [NotNull] IEvaluationMethodItemViewModelCallback callback)
            : base(
                $"{NameConstant}: {(PassThroughNonNull(model).SolventCorrectionPerformed ? "Yes" : "Not performed")}",
                MethodItemType.SolventCorrection,
                callback)
        {
            Model = model;
            // CreateTable reads Model, so Model must be assigned before this line.
            Rows = previewDataGridRowsFactory.CreateDataGridRows(CreateTable());
        }

        /// <summary>
        /// The model is checked inside the base constructor argument, which runs before the
        /// constructor body. A null model therefore throws ArgumentNullException before
        /// SolventCorrectionPerformed is read.
        /// </summary>
        private static SolventCorrectionTemplateModel PassThroughNonNull(SolventCorrectionTemplateModel model)
        {
            if (model == null) { throw new ArgumentNullException(nameof(model)); }

            return model;
        }

        private PreviewTable CreateTable()
        {
            return new PreviewTable(
                NameConstant,
                CreateSection(),
                new ChartCaptionPreviewViewModel(Model.SolventCorrectionChartCaption, "Solvent correction chart", false)
                    .CreateSection(),
                new ChartCaptionPreviewViewModel(Model.SensorgramChartCaption, "Sensorgram chart", false)
                    .CreateSection());
        }

        private PreviewSection CreateSection()
        {
            return new PreviewSection(NameConstant, new[]
            {
                new PreviewRow("Perform correction", Model.SolventCorrectionPerformed)
            });
        }
    }
}
