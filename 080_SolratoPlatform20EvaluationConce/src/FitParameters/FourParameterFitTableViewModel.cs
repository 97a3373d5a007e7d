/*
 * Builds the rows of a four-parameter fit table, one FitParameterRow per calibration curve, in the
 * input order. Each row holds the curve's number and its parameter values for the given channel
 * normalization mode. Rows is filled once in the constructor and this class never rebuilds it, so
 * new curves or a new mode need a new instance.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using PropertyChangedNotifier = Solrato.Platform20.Common.PropertyChangedSupport.PropertyChangedNotifier;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.FitParameters
{
    public class FourParameterFitTableViewModel : PropertyChangedNotifier
    {
        public List<FitParameterRow> Rows { get; }

        public FourParameterFitTableViewModel(IEnumerable<CalibrationCurveModel> calibrationCurves, ChannelNormalizationMode channelNormalizationMode)
        {
            Rows = calibrationCurves.Select(c => AsRow(c, channelNormalizationMode)).ToList();
        }

        private static FitParameterRow AsRow(CalibrationCurveModel curve, ChannelNormalizationMode channelNormalizationMode)
        {
            return new FitParameterRow(curve.Number, curve.GetParameterValues(channelNormalizationMode));
        }
    }
}
