/*
 * Renders charts and thumbnail view models into image streams for evaluation export. Each public
 * method wraps its rendering work in a delegate and runs it synchronously on the stored user
 * interface dispatcher at Normal priority, so callers on worker threads block until the image
 * exists. Results come back typed as object and are cast to the expected type. Invoke alone checks
 * thread access first and runs the action directly when already on the dispatcher's thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Services.EvaluationExport
{
	internal class EvaluationExportImageCreator : IEvaluationExportImageCreator
	{
		private readonly Dispatcher _userInterfaceDispatcher;

		public EvaluationExportImageCreator(Dispatcher userInterfaceDispatcher)
		{
			// A null dispatcher is rejected here, because every method later dereferences it
			// without checking.
			if (userInterfaceDispatcher == null)
			{
				throw new ArgumentNullException(nameof(userInterfaceDispatcher));
			}

			_userInterfaceDispatcher = userInterfaceDispatcher;
		}

		public IReadOnlyCollection<ThumbnailImageAndGroup> Create(
			IImageViewModelCollectionCreator viewModel,
			ThumbnailChartSize chartSize,
			bool isExcludedDataShown,
			IDictionary<string, int> groupKeyToNumberMap)
		{
			if (viewModel == null)
			{
				throw new ArgumentNullException(nameof(viewModel));
			}

			// The lambda only captures the arguments, so creating and serializing the view models
			// happens on the dispatcher thread, not the caller's.
			var createImages = new Func<IReadOnlyCollection<ThumbnailImageAndGroup>>(()
				=> CreateThumbnailImages(viewModel, chartSize, isExcludedDataShown, groupKeyToNumberMap));

			return InvokeWithDispatcher<IReadOnlyCollection<ThumbnailImageAndGroup>>(createImages);
		}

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

			// The view model is built on the calling thread; only the before action, serialization
			// and after action run on the dispatcher.
			var imageViewModel = new ChartImageViewModel(imageCreatorChart.EvaluationChartViewModel, key, chartSize);

			var createImage = new Func<MemoryStream>(() =>
			{
				// The finally block makes sure PerformAfterAction runs even when SerializeImage
				// throws, so every before action is paired with an after action.
				imageCreatorChart.PerformBeforeAction();
				try
				{
					return CopySaveThumbnailImages.SerializeImage(imageViewModel);
				}
				finally
				{
					imageCreatorChart.PerformAfterAction();
				}
			});

			return InvokeWithDispatcher<MemoryStream>(createImage);
		}

		public MemoryStream RenderImage(object viewModel, int width, int height)
		{
			var render = new Func<MemoryStream>(()
				=> CopySaveThumbnailImages.SerializeImage(viewModel, width, height));

			return InvokeWithDispatcher<MemoryStream>(render);
		}

		public MemoryStream RenderImage(IImageViewModel viewModel)
		{
			var render = new Func<MemoryStream>(()
				=> CopySaveThumbnailImages.SerializeImage(viewModel));

			return InvokeWithDispatcher<MemoryStream>(render);
		}

		public List<MemoryStream> CreateImages(Func<ImageMemoryStreamCollection> batchFunction)
		{
			// The batch result is cast to List<MemoryStream>, which succeeds only if the returned
			// collection is such a list; otherwise InvalidCastException is thrown.
			return InvokeWithDispatcher<List<MemoryStream>>(batchFunction);
		}

		public void Invoke(Action action)
		{
			// On the dispatcher's own thread the action runs inline; from any other thread the
			// call blocks until the dispatcher has run it.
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
		/// Any Func returning a reference type fits Func&lt;object&gt; through delegate covariance;
		/// a null result passes through the cast, while a mismatched type throws
		/// InvalidCastException.
		/// </summary>
		private T InvokeWithDispatcher<T>(Func<object> method)
		{
			return (T) _userInterfaceDispatcher.Invoke(DispatcherPriority.Normal, method);
		}

		private static IReadOnlyCollection<ThumbnailImageAndGroup> CreateThumbnailImages(
			IImageViewModelCollectionCreator viewModel,
			ThumbnailChartSize chartSize,
			bool isExcludedDataShown,
			IDictionary<string, int> groupKeyToNumberMap)
		{
			// The using block disposes the view-model collection once serialization finishes; if
			// the creator returns null, the method returns null as well, because using accepts a
			// null resource.
			using (var viewModels = viewModel.CreateImageViewModelCollection(chartSize, isExcludedDataShown, groupKeyToNumberMap))
			{
				return viewModels != null ? SerializeImages(viewModels) : null;
			}
		}

		private static List<ThumbnailImageAndGroup> SerializeImages(IImageViewModelCollection viewModels)
		{
			// Zip pairs the nth serialized image with the nth view model's Key and stops at the
			// shorter sequence, so images and view models must come out in the same order.
			var thumbnailImagesAndGroups = CopySaveThumbnailImages.SerializeImages(viewModels)
				.Zip(viewModels, (i, v) => new ThumbnailImageAndGroup(i, v.Key))
				.ToList();
			return thumbnailImagesAndGroups;
		}
	}
}
