/*
 * Builds the calibration settings DTO for concentration export from its view model. It copies the
 * selected report point's name and translates three business enums into their export counterparts,
 * each through an explicit switch. A business value without a case throws
 * ArgumentOutOfRangeException, so the whole DTO fails to build rather than exporting a partly
 * filled one.
 */
using System;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Concentration;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels;
using CalibrationCurve = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Concentration.CalibrationCurve;
using CalibrationCurveType = Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.CalibrationCurveType;
using CalibrationResponseType = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Concentration.CalibrationResponseType;
using FittingFunction = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Concentration.FittingFunction;
using MeasuredValueType = Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.MeasuredValueType;
using CalibrationExpressionType = Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.CalibrationExpressionType;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers
{
    public static class ExportServiceConcentrationCalibrationSettingsHelper
    {
        public static CalibrationSettings GetCalibrationSettings(CalibrationSettingsViewModel calibrationSettingsViewModel)
        {
            // With no report point selected, ReportPoint is null rather than an exception. All
            // three mappings run before the object exists, so any unmapped enum stops the build.
            return new CalibrationSettings
            {
                ReportPoint = calibrationSettingsViewModel.SelectedReportPoint?.Name,
                ResponseType = MapToResponseType(calibrationSettingsViewModel.MeasuredValueType).ToEnumData(),
                CalibrationCurve = MapCalibrationCurveType(calibrationSettingsViewModel.CalibrationCurveType).ToEnumData(),
                FittingFunction = MapFittingFunction(calibrationSettingsViewModel.CalibrationExpressionType).ToEnumData()
            };
        }

        private static CalibrationResponseType MapToResponseType(MeasuredValueType measuredValueType)
        {
            // Only two measured value types are accepted. Unlike the boundaries mapping, the
            // exception here carries just the parameter name, not the offending value.
            switch (measuredValueType)
            {
                case MeasuredValueType.RelativeResponse:
                    return CalibrationResponseType.Relative;
                case MeasuredValueType.Slope:
                    return CalibrationResponseType.Slope;
                default:
                    throw new ArgumentOutOfRangeException(nameof(measuredValueType));
            }
        }

        /// <summary>
        /// Member names differ between the enums (Trends maps to CalibrationTrends), so the pairing
        /// is spelled out per case.
        /// </summary>
        private static CalibrationCurve MapCalibrationCurveType(CalibrationCurveType calibrationCurveType)
        {
            switch (calibrationCurveType)
            {
                case CalibrationCurveType.Preceding:
                    return CalibrationCurve.Preceding;
                case CalibrationCurveType.Average:
                    return CalibrationCurve.Average;
                case CalibrationCurveType.Trends:
                    return CalibrationCurve.CalibrationTrends;
                default:
                    throw new ArgumentOutOfRangeException(nameof(calibrationCurveType));
            }
        }

        /// <summary>
        /// LinearRegression is exported as Linear; any other expression type throws.
        /// </summary>
        private static FittingFunction MapFittingFunction(CalibrationExpressionType calibrationExpressionType)
        {
            switch (calibrationExpressionType)
            {
                case CalibrationExpressionType.FourParameter:
                    return FittingFunction.FourParameter;
                case CalibrationExpressionType.LinearRegression:
                    return FittingFunction.Linear;
                default:
                    throw new ArgumentOutOfRangeException(nameof(calibrationExpressionType));
            }
        }
    }
}
