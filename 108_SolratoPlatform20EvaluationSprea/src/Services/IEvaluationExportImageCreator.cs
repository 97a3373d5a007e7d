/*
 * Contract for producing export images as memory streams. It covers per-group thumbnails from an
 * image view model collection, with a group-key-to-number map and a flag for showing excluded
 * data. It also covers single chart images by key and size, direct renders of a view model, and
 * batches of streams gathered by a supplied function. Invoke runs an action through the
 * implementation.
 */
using System.Collections.Generic;
using System.IO;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services
{
    public interface IEvaluationExportImageCreator
    {
        IReadOnlyCollection<ThumbnailImageAndGroup> Create(IImageViewModelCollectionCreator viewModel, ThumbnailChartSize chartSize, bool isExcludedDataShown, IDictionary<string, int> groupKeyToNumberMap);
        MemoryStream Create(IEvaluationExportImageCreatorChart imageCreatorChart, string key, ThumbnailChartSize chartSize);
        MemoryStream RenderImage(object viewModel, int width, int height);
        MemoryStream RenderImage(IImageViewModel viewModel);
        List<MemoryStream> CreateImages(System.Func<ImageMemoryStreamCollection> batchFunction);
        void Invoke(System.Action action);
    }
}
