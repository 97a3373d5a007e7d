/*
 * Declares an internal image helper that renders view models and updates an epitope binning result
 * mapper.
 */
using System.Collections.Generic;

using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers
{
    interface IReportExportServiceImageHelper
    {
        /// <summary>
        /// This overload takes any object plus a pixel width and height and returns a string. The
        /// other overload takes an IImageViewModel and returns a RenderedImageResult.
        /// </summary>
        string RenderImage(object viewModel, int width, int height);
        RenderedImageResult RenderImage(IImageViewModel viewModel);
        /// <summary>
        /// One overload also receives curve groups; the other receives only the mapper.
        /// </summary>
        void UpdateResultMapper(EpitopeBinningResultMapper resultMapper, IEnumerable<CurveGroupModel> groups);
        void UpdateResultMapper(EpitopeBinningResultMapper resultMapper);
    }
}
