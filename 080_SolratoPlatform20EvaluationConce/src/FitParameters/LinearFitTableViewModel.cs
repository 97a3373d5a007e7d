/*
 * Produces the same row list as the four-parameter table: one FitParameterRow per calibration
 * curve, in input order, built once in the constructor from each curve's number and its parameter
 * values for the chosen normalization mode. This class does not limit which parameters appear,
 * since every row exposes all of them.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using PropertyChangedNotifier = Solrato.Platform20.Common.PropertyChangedSupport.PropertyChangedNotifier;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.FitParameters
{
    public class LinearFitTableViewModel : PropertyChangedNotifier
    {
        public List<FitParameterRow> Rows { get; }

        public LinearFitTableViewModel(IEnumerable<CalibrationCurveModel> calibrationCurves, ChannelNormalizationMode channelNormalizationMode)
        {
            Rows = calibrationCurves.Select(c => AsRow(c, channelNormalizationMode)).ToList();
        }

        private static FitParameterRow AsRow(CalibrationCurveModel curve, ChannelNormalizationMode channelNormalizationMode)
        {
            return new FitParameterRow(curve.Number, curve.GetParameterValues(channelNormalizationMode));
        }
    }
}
