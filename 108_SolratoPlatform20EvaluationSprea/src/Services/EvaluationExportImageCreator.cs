/*
 * Renders export images to MemoryStreams by running the rendering on the UI dispatcher thread:
 * grouped thumbnails, a single chart, or an arbitrary view model. Most public methods go through
 * InvokeWithDispatcher, which blocks on Dispatcher.Invoke at Normal priority and casts the object
 * result to the requested type. Invoke(Action) differs: it runs the action inline when the caller
 * is already on the dispatcher thread. Chart rendering runs between the chart's before and after
 * hooks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Threading;

using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;


namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services
{
    /// <inheritdoc />
    public class EvaluationExportImageCreator : IEvaluationExportImageCreator
    {
        private readonly Dispatcher _userInterfaceDispatcher;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="userInterfaceDispatcher">The dispatcher</param>
        public EvaluationExportImageCreator(Dispatcher userInterfaceDispatcher)
        {
            if (userInterfaceDispatcher == null)
            {
                throw new ArgumentNullException(nameof(userInterfaceDispatcher));
            }

            _userInterfaceDispatcher = userInterfaceDispatcher;
        }

        /// <inheritdoc />
        public IReadOnlyCollection<ThumbnailImageAndGroup> Create(IImageViewModelCollectionCreator viewModel, ThumbnailChartSize chartSize, bool isExcludedDataShown, IDictionary<string, int> groupKeyToNumberMap)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException(nameof(viewModel));
            }

            // Both creating the view model collection and serializing it happen inside one
            // dispatched call.
            return InvokeWithDispatcher<IReadOnlyCollection<ThumbnailImageAndGroup>>(() => CreateThumbnailImages(viewModel, chartSize, isExcludedDataShown, groupKeyToNumberMap));
        }

        /// <inheritdoc />
        public MemoryStream Create(IEvaluationExportImageCreatorChart imageCreatorChart, string key, ThumbnailChartSize chartSize)
        {
            if (imageCreatorChart == null)
            {
                throw new ArgumentNullException(nameof(imageCreatorChart));
            }
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }

            // The chart image view model is built on the calling thread. Only the hooks and the
            // serialization are dispatched.
            var imageViewModel = new ChartImageViewModel(imageCreatorChart.EvaluationChartViewModel, key, chartSize);
            return InvokeWithDispatcher<MemoryStream>(() =>
            {
                imageCreatorChart.PerformBeforeAction();
                try
                {
                    return CopySaveThumbnailImages.SerializeImage(imageViewModel);
                }
                finally
                {
                    // The finally block runs the after hook even when SerializeImage throws, so
                    // every before hook is paired with an after hook.
                    imageCreatorChart.PerformAfterAction();
                }
            });
        }

        /// <inheritdoc />
        public MemoryStream RenderImage(object viewModel, int width, int height)
        {
            return InvokeWithDispatcher<MemoryStream>(() => CopySaveThumbnailImages.SerializeImage(viewModel, width, height));
        }

        /// <inheritdoc />
        public MemoryStream RenderImage(IImageViewModel viewModel)
        {
            return InvokeWithDispatcher<MemoryStream>(() => CopySaveThumbnailImages.SerializeImage(viewModel));
        }

        /// <inheritdoc />
        public List<MemoryStream> CreateImages(Func<ImageMemoryStreamCollection> batchFunction)
        {
            // The batch result passes through the cast in InvokeWithDispatcher, so the collection
            // returned by batchFunction must be a List<MemoryStream> at run time.
            return InvokeWithDispatcher<List<MemoryStream>>(batchFunction);
        }

        /// <inheritdoc />
        public void Invoke(Action action)
        {
            // CheckAccess is true when the caller owns the dispatcher thread. The action then runs
            // directly instead of being queued behind the dispatcher's pending work.
            if (_userInterfaceDispatcher.CheckAccess())
            {
                action.Invoke();
            }
            else
            {
                _userInterfaceDispatcher.Invoke(DispatcherPriority.Normal, action);
            }
        }

        /// <summary>
        /// Taking Func&lt;object&gt; lets differently typed lambdas share this helper. The cast
        /// throws InvalidCastException when the result is not a T, and passes a null result through
        /// for reference types.
        /// </summary>
        private T InvokeWithDispatcher<T>(Func<object> method)
        {
            return (T)_userInterfaceDispatcher.Invoke(DispatcherPriority.Normal, method);
        }

        private static IReadOnlyCollection<ThumbnailImageAndGroup> CreateThumbnailImages(IImageViewModelCollectionCreator viewModel, ThumbnailChartSize chartSize, bool isExcludedDataShown, IDictionary<string, int> groupKeyToNumberMap)
        {
            // A null collection yields a null result. The using block disposes a non-null
            // collection after its images have been serialized.
            using (var viewModels = viewModel.CreateImageViewModelCollection(chartSize, isExcludedDataShown, groupKeyToNumberMap))
            {
                return viewModels != null ? SerializeImages(viewModels) : null;
            }
        }

        private static List<ThumbnailImageAndGroup> SerializeImages(IImageViewModelCollection viewModels)
        {
            // Zip pairs each serialized image with the view model at the same position to get its
            // group key, and stops at the end of the shorter sequence.
            return CopySaveThumbnailImages.SerializeImages(viewModels).Zip(viewModels, (i, v) => new ThumbnailImageAndGroup(i, v.Key)).ToList();
        }
    }
}
