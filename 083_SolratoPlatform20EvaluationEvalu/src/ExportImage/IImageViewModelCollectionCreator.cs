/*
 * Builds an image view model collection from a thumbnail size, an excluded-data flag and a
 * group-key-to-number map.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage
{
    public interface IImageViewModelCollectionCreator
    {
        IImageViewModelCollection CreateImageViewModelCollection(ThumbnailChartSize chartSize, bool isExcludedDataShown, IDictionary<string, int> groupKeyToNumberMap);
    }
}
