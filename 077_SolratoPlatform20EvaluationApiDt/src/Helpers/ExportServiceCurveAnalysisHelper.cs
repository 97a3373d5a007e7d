/*
 * Converts curve-analysis settings from the plot business model into the API CurveAnalysis
 * transfer object used for export. GetCurveAnalysis is the single public entry. It translates the
 * analysis mode, fit mode and result-table calculation type, then builds parallel line analysis
 * settings only when the mode is Pla. The two private switch maps cover a fixed set of enum values
 * and throw ArgumentOutOfRangeException for anything else, so a new business enum value makes the
 * whole conversion fail until a case is added.
 */
using System;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.CurveAnalysisSettings;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using CurveAnalysisMode = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.CurveAnalysisSettings.CurveAnalysisMode;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers
{
    public static class ExportServiceCurveAnalysisHelper
    {
        /// <summary>
        /// Reads model.CurveAnalysisModel in every mode, so it must be non-null, while
        /// model.PlaModel is only read in Pla mode. An unmapped Normalize or RelativePotencyType
        /// value throws before any result is returned.
        /// </summary>
        public static CurveAnalysis GetCurveAnalysis(CurveAnalysisSettingsModel model)
        {
            var apiCurveAnalysis = new CurveAnalysis()
            {
                CurveAnalysisMode = EnumDataConverter.ToEnumData(EnumHelper.MapByName<CurveAnalysisMode>(model.CurveAnalysisMode)),
                FitMode = EnumDataConverter.ToEnumData(MapNormalizationTypeToFitMode(model.CurveAnalysisModel.Normalize)),
                ResultTableCalculationType = EnumDataConverter.ToEnumData(MapRelativePotencyToResultTableCalculationType(model.CurveAnalysisModel.RelativePotencyType)),
            };

            // In Pla mode the common and individual fit flags are exported along with one group
            // entry per PLA group.
            if (model.CurveAnalysisMode == PlotBusiness.Models.CurveAnalysis.CurveAnalysisMode.Pla)
            {
                var apiPlaSettings = new PlaSettings()
                {
                    CommonFit = model.CurveAnalysisModel.CommonFit,
                    IndividualFit = model.CurveAnalysisModel.IndividualFit,
                };

                var apiGrouplist = new System.Collections.Generic.List<PlaGroupSettings>();
                // Groups keep their source order, and an empty Groups collection yields an empty
                // list rather than null.
                foreach (var models in model.PlaModel.Groups)
                {
                    // The absolute limits go to Low and High, while LowerLimit and UpperLimit go
                    // to the percentage fields; each value is wrapped by DoubleBase64Factory.
                    apiGrouplist.Add(new PlaGroupSettings()
                    {
                        GroupKey = models.GroupKey,
                        Low = DoubleBase64Factory.CreateDoubleBase64(models.AbsoluteLowerLimit),
                        High = DoubleBase64Factory.CreateDoubleBase64(models.AbsoluteUpperLimit),
                        LowPercentage = DoubleBase64Factory.CreateDoubleBase64(models.LowerLimit),
                        HighPercentage = DoubleBase64Factory.CreateDoubleBase64(models.UpperLimit),
                        FitMessage = models.FitMessage
                    });
                }
                apiPlaSettings.ParallelLineAnalysisGroupSettings = apiGrouplist;
                apiCurveAnalysis.PlaSettings = apiPlaSettings;
            }
            else
            {
                // Assigned explicitly so that a non-Pla result carries no PLA settings, whatever
                // the DTO constructor leaves in that property.
                apiCurveAnalysis.PlaSettings = null;
            }

            return apiCurveAnalysis;
        }

        /// <summary>
        /// This is a three-way table, and any other NormalizationType, including an undefined value
        /// cast to the enum, throws.
        /// </summary>
        private static FitMode MapNormalizationTypeToFitMode(NormalizationType normalizationType)
        {
            switch (normalizationType)
            {
                case NormalizationType.None:
                    return FitMode.OriginalData;
                case NormalizationType.Normalized:
                    return FitMode.NormalizedData;
                case NormalizationType.Restricted:
                    return FitMode.RestrictedFit;
                default:
                    throw new ArgumentOutOfRangeException(nameof(normalizationType), normalizationType, null);
            }
        }

        /// <summary>
        /// Factor becomes Ratio and FactorPercent becomes RatioPercentage, so the ratio naming
        /// differs between the two enums; any other value throws.
        /// </summary>
        private static ResultTableCalculationType MapRelativePotencyToResultTableCalculationType(
            RelativePotencyType relativePotencyType)
        {
            switch (relativePotencyType)
            {
                case RelativePotencyType.Factor:
                    return ResultTableCalculationType.Ratio;
                case RelativePotencyType.Logarithmic:
                    return ResultTableCalculationType.Logarithmic;
                case RelativePotencyType.FactorPercent:
                    return ResultTableCalculationType.RatioPercentage;
                default:
                    throw new ArgumentOutOfRangeException(nameof(relativePotencyType), relativePotencyType, null);
            }
        }
    }
}
