/*
 * Creates image view model collections. Each call builds a new SensorgramImageViewModelCollection
 * over the shared sensorgram model and colour-by view model, using the requested thumbnail size
 * and excluded-data setting, and hands it the export legend creator.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels
{
    public sealed class ImageViewModelCollectionCreator : IImageViewModelCollectionCreator
    {
        private readonly SensorgramModel _sensorgramModel;
        private readonly ColorByViewModel _colorByViewModel;
        private readonly ExportLegendImageViewModelCreator _exportLegendImageViewModelCreator;

        public ImageViewModelCollectionCreator(SensorgramModel sensorgramModel, ColorByViewModel colorByViewModel, ExportLegendImageViewModelCreator exportLegendImageViewModelCreator)
        {
            _sensorgramModel = sensorgramModel;
            _colorByViewModel = colorByViewModel;
            _exportLegendImageViewModelCreator = exportLegendImageViewModelCreator;
        }

        /// <summary>
        /// No collection is cached, so every call returns a new instance built from the current
        /// arguments and the stored collaborators.
        /// </summary>
        public IImageViewModelCollection CreateImageViewModelCollection(ThumbnailChartSize chartSize, bool isExcludedDataShown, System.Collections.Generic.IDictionary<string, int> groupKeyToNumberMap)
        {
            return new SensorgramImageViewModelCollection(_sensorgramModel, _colorByViewModel, chartSize, isExcludedDataShown, _exportLegendImageViewModelCreator);
        }
    }
}
