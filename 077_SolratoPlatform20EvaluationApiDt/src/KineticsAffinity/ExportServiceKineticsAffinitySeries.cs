/*
 * Builds the export data for a kinetics/affinity evaluation, producing one entry for each series
 * in the order it is given. AddSeriesData adds curve groups that carry chart data to the
 * evaluation item. AddCurveGroupSettings returns the settings for each series: mode, blank
 * subtraction, constant Rmax and the fit models with their initial values. AddSpecificGroupData
 * adds result groups with quality control, fitted parameter tables and extrapolated affinity
 * curves to the item's kinetics-affinity section. The three entry points share no state. The enum
 * mappings throw on unknown values; the two data methods catch such exceptions and report them in
 * their result, while AddCurveGroupSettings lets them reach its caller.
 */
#region using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups.KineticsAffinity;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.KineticsAffinity;
using FittedParameterType = Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters.FittedParameterType;
using KineticsAffinityModel = Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.KineticsAffinityModel;
using KineticsAffinityPurpose = Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.KineticsAffinityPurpose;
using SeriesModel = Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.SeriesModel;
using ThumbnailType = Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.ThumbnailType;
using QualityControlMessage = Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models.QualityControlMessage;
using BlankDefinitionSearchScope = Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding.BlankDefinitionSearchScope;
using CurveGroupSetting = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.KineticsAffinity.CurveGroupSetting;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Curves;
using AcceptanceState = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.AcceptanceState;

#endregion

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.KineticsAffinity
{
    /// <summary>
    /// Class for creating the ExportService representation for series
    /// </summary>
    internal class ExportServiceKineticsAffinitySeries
    {
        /// <summary>
        /// Appends one CurveGroup for each series to evalItem.CurveGroups and returns a result that
        /// reports failure only if an exception occurs. Groups added before an exception stay in
        /// evalItem; the group being built when it happens is not added, because it is appended
        /// only after its charts are created. When isExcludeChartData is true, each group is still
        /// added but has no charts.
        /// </summary>
        internal static EvaluationExportResult AddSeriesData(KineticsAffinityViewModel kineticsAffinityViewModel
            , IEnumerable<SeriesModel> sortedSeries
            , IEnumerable<string> hiddenSeriesGroupKeys
            , EvaluationItem evalItem
            , bool isExcludeChartData
            , bool isIncludeGuidingCurves
            )
        {
            var result = new EvaluationExportResult();
            // The hidden keys are materialized once, so a lazy sequence is not enumerated again
            // for every series and chart call.
            var hiddenKeysList = hiddenSeriesGroupKeys.ToList();

            try
            {
                var kineticsAffinityModel = kineticsAffinityViewModel.Model;
                // The log-scale flag is a model-wide setting, so it is read once and passed to the
                // affinity chart of every series.
                var isXAffinityLogScale = kineticsAffinityModel.ThumbnailSettings.AffinityXLogAxisSettings.IsLogarithmicScale;

                foreach (var series in sortedSeries)
                {
                    // Create a curve group. This represents a series.
                    var curveGroup = new CurveGroup
                    {
                        GroupKey = GetGroupKeyOrAll(series.GroupKey)
                    };

                    // The sample chart is always added first when charts are included, so it sits
                    // at index 0 of Charts and the affinity chart, if any, follows it.
                    if (!isExcludeChartData)
                    {
                        // sample curves Chart
                        var chartSamplesData = ExportServiceKineticsAffinitySamplesChart.CreateSamplesChartWithCurves(kineticsAffinityViewModel, series, hiddenKeysList, kineticsAffinityModel);
                        curveGroup.Charts.Add(chartSamplesData);

                        // An affinity plot is added for Affinity and KineticsAffinity series, and
                        // for Kinetics series only when the thumbnail type is Affinity. For
                        // example, a Kinetics series under a non-affinity thumbnail type gets one
                        // chart, and the same series under an Affinity thumbnail type gets two.
                        if ((series.KineticsAffinityPurpose == KineticsAffinityPurpose.Kinetics &&
                             kineticsAffinityModel.ThumbnailSettings.ThumbnailType == ThumbnailType.Affinity) ||
                            series.KineticsAffinityPurpose == KineticsAffinityPurpose.Affinity ||
                            series.KineticsAffinityPurpose == KineticsAffinityPurpose.KineticsAffinity)
                        {
                            // plots Chart
                            var chartPlotsAffinityData = ExportServiceKineticsAffinityPlotChart.CreateAffinityChartWithCurves(kineticsAffinityViewModel, series, hiddenKeysList, kineticsAffinityModel, isXAffinityLogScale, isIncludeGuidingCurves);
                            curveGroup.Charts.Add(chartPlotsAffinityData);
                        }
                    }

                    // add the created series to the point
                    evalItem.CurveGroups.Add(curveGroup);
                }
            }
            catch (Exception exp)
            {
                // Only the exception message is kept in the detailed description; the stack trace
                // and inner exceptions are not carried into the result.
                result.IsSuccess = false;
                result.ErrorDescription = "Failed to add kinetics sample curve data.";
                result.ErrorDescriptionDetailed = exp.Message;
            }

            return result;
        }

        /// <summary>
        /// Replaces a null or empty key with "All"; any other key, including one made only of
        /// whitespace, is returned unchanged.
        /// </summary>
        private static string GetGroupKeyOrAll(string groupKey)
        {
            if (string.IsNullOrEmpty(groupKey))
            {
                return "All";
            }
            return groupKey;
        }
        
        /// <summary>
        /// Builds one CurveGroupSetting per series, in input order, without touching evalItem
        /// except to pass it on to AddBlankSettings. There is no catch here, so an unmapped
        /// purpose, fit or blank mode surfaces as ArgumentOutOfRangeException to the caller, and no
        /// list is returned in that case.
        /// </summary>
        internal static List<CurveGroupSetting> AddCurveGroupSettings(IEnumerable<SeriesModel> sortedSeries, EvaluationItem evalItem)
        {
            var result = new List<CurveGroupSetting>();

            foreach (var series in sortedSeries)
            {
                var curveGroupSetting = new CurveGroupSetting()
                {
                    GroupKey = GetGroupKeyOrAll(series.GroupKey),
                    KineticsAffinityMode = MapKineticsAffinityMode(series.KineticsAffinityPurpose).ToEnumData(),
                    BlankSettings = AddBlankSettings(series, evalItem)
                };

                // Affinity settings apply to the Affinity and KineticsAffinity purposes; the
                // kinetics check further down covers Kinetics and KineticsAffinity, so a
                // KineticsAffinity series can carry both fit models.
                var isAffinityMode = series.KineticsAffinityPurpose == KineticsAffinityPurpose.Affinity ||
                            series.KineticsAffinityPurpose == KineticsAffinityPurpose.KineticsAffinity;
                // Constant Rmax values are exported only when the series is in an affinity mode
                // and its current fit model uses a constant Rmax; otherwise ConstantRmaxSettings
                // stays unset.
                if (isAffinityMode && series.HasConstantRmaxFitModel())
                {
                    var constantRmaxSettings = new ConstantRmaxSettings()
                    {
                        ControlRmaxResponseUnit = DoubleBase64Factory.CreateDoubleBase64(series.CurrentFitModelAffinityControlRmax),
                        ControlMolecularWeight = DoubleBase64Factory.CreateDoubleBase64(series.CurrentFitModelAffinityControlMolecularWeight)
                    };
                    curveGroupSetting.ConstantRmaxSettings = constantRmaxSettings;
                }

                // create the affinity model.
                var affinityTemplateParameters = series.CurrentFitModelAffinity.Settings.TemplateParameters;
                // The affinity fit model is created only if the series is in an affinity mode and
                // the template has at least one parameter. An empty template leaves
                // AffinityFitModel unset instead of exporting an empty list.
                if (isAffinityMode && affinityTemplateParameters.Any())
                {
                    curveGroupSetting.AffinityFitModel = new AffinityFitModel()
                    {
                        Model = series.CurrentFitModelAffinity.Settings.Name,
                        CalculateResponseAtPositionTime = series.AffinityRange.RelativeTime,
                        CalculateResponseAtPosition = EnumHelper.MapByName<RelativePosition>(series.AffinityRange.RelativePosition).ToEnumData(),
                        CalculateResponseAtPositionWindow = series.AffinityRange.Window,
                        InitialValues = new List<FitParameter>()
                    };

                    // Every affinity template parameter is exported in template order, with no
                    // name filtering, unlike the kinetics loop below.
                    foreach (var templateParameterItem in affinityTemplateParameters)
                    {
                        var fitParameter = new FitParameter()
                        {
                            Parameter = templateParameterItem.Name,
                            Fit = MapParameterFit(templateParameterItem.FitPublic).ToEnumData(),
                            InitialValue = templateParameterItem.StartValueExpression
                        };
                        curveGroupSetting.AffinityFitModel.InitialValues.Add(fitParameter);
                    }
                }

                // create the kinetics model.
                var isKineticsMode = series.KineticsAffinityPurpose == KineticsAffinityPurpose.Kinetics ||
                                     series.KineticsAffinityPurpose == KineticsAffinityPurpose.KineticsAffinity;
                var kineticsTemplateParameters = series.CurrentFitModelKinetics.Settings.TemplateParameters;
                // As with affinity, KineticsFitModel stays unset unless the series is in a
                // kinetics mode and its template is non-empty. A template that holds only
                // concentration and flow parameters still yields a model, but with an empty
                // InitialValues list.
                if (isKineticsMode && kineticsTemplateParameters.Any())
                {
                    curveGroupSetting.KineticsFitModel = new KineticsFitModel()
                    {
                        Model = series.CurrentFitModelKinetics.Settings.Name,
                        InitialValues = new List<FitParameter>()
                    };

                    foreach (var templateParameterItem in kineticsTemplateParameters)
                    {
                        // Parameters whose names start with "Conc", or that are named exactly "f",
                        // are skipped; both checks are case-sensitive.
                        if (!IsTemplateParameterConcentration(templateParameterItem) && !IsTemplateParameterFlowRate(templateParameterItem))
                        {
                            // Concentration and Flow are not exported as initial values and must be 'ignored' here
                            var fitParameter = new FitParameter()
                            {
                                Parameter = templateParameterItem.Name,
                                Fit = MapParameterFit(templateParameterItem.FitPublic).ToEnumData(),
                                InitialValue = templateParameterItem.StartValueExpression
                            };
                            curveGroupSetting.KineticsFitModel.InitialValues.Add(fitParameter);
                        }
                    }
                }

                result.Add(curveGroupSetting);
            }

            return result;
        }

        /// <summary>
        /// Matches on a name prefix, so "Conc", "Conc1" and "Concentration" all count as
        /// concentrations. GetLocalParameters also uses this test to choose the concatenated
        /// Concentration field.
        /// </summary>
        private static bool IsTemplateParameterConcentration(TemplateParameterItem templateParameterItem)
        {
            return templateParameterItem.Name.StartsWith("Conc");
        }

        /// <summary>
        /// Only the exact name "f" is treated as the flow rate; names such as "flow" or "F" are
        /// not.
        /// </summary>
        private static bool IsTemplateParameterFlowRate(TemplateParameterItem templateParameterItem)
        {
            return templateParameterItem.Name.Equals("f");
        }

        /// <summary>
        /// Maps the public fit kind to the export enum, with Fixed becoming Constant. Any other
        /// value throws ArgumentOutOfRangeException.
        /// </summary>
        private static ParameterFit MapParameterFit(ParameterFitPublic parameterfit)
        {
            switch (parameterfit)
            {
                case ParameterFitPublic.FitLocal:
                    return ParameterFit.FitLocal;
                case ParameterFitPublic.FitGlobal:
                    return ParameterFit.FitGlobal;
                case ParameterFitPublic.Fixed:
                    return ParameterFit.Constant;
                default:
                    throw new ArgumentOutOfRangeException(nameof(parameterfit), parameterfit, null);
            }
        }
    
        /// <summary>
        /// KineticsAffinity maps to Both, and the other two purposes map by the same name. An
        /// unlisted purpose throws ArgumentOutOfRangeException.
        /// </summary>
        private static KineticsAffinityMode MapKineticsAffinityMode(KineticsAffinityPurpose kineticsAffinityPurpose)
        {
            switch (kineticsAffinityPurpose)
            {
                case KineticsAffinityPurpose.Kinetics:
                    return KineticsAffinityMode.Kinetics;
                case KineticsAffinityPurpose.KineticsAffinity:
                    return KineticsAffinityMode.Both;
                case KineticsAffinityPurpose.Affinity:
                    return KineticsAffinityMode.Affinity;
                default:
                    throw new ArgumentOutOfRangeException(nameof(kineticsAffinityPurpose), kineticsAffinityPurpose, null);
            }
        }
        
        /// <summary>
        /// Always returns settings that carry the mapped subtraction mode. The extra search-scope
        /// block is filled only for the in-search-scope mode, and evalItem is not read here.
        /// </summary>
        internal static BlankSettings AddBlankSettings(SeriesModel series, EvaluationItem evalItem)
        {
            // BlankSubtractionMode
            var blankSettings = new BlankSettings()
            {
                BlankSubtractionMode = MapBlankSubtractionMode(series.BlankSubtractionSettings.BlankSubtractionMode).ToEnumData()
            };

            // Not BlankCurveSamples
            if (series.BlankSubtractionSettings.BlankSubtractionMode == KineticsAffinityBusiness.BlankSubtraction.BlankSubtractionMode.SubtractBlanksInSearchScope)
            {
                // The scope is converted twice: once to enum data and once, through its view
                // model, to a display string, so the export carries both a machine value and
                // readable text.
                BlankDefinitionSearchScope blankSearchScope = series.BlankSubtractionSettings.BlankSubtractionSettings.SelectedBlankDefinitionSearchScope;

                blankSettings.UseOtherBlanksSettings = new UseOtherBlanksSettings()
                {
                    BlankSearchScope = ExportServiceBlankDefinitionHelper.GetBlankSearchScopeEnumData(blankSearchScope),
                    BlankSearchScopeDisplayString = new BlankDefinitionSearchScopeViewModel(blankSearchScope, true).DisplayName,
                    KeepWithinLigand = series.BlankSubtractionSettings.IsKeepWithinLigand
                };
            }

            return blankSettings;
        }
        
        /// <summary>
        /// SubtractSameSolutionBlanks maps to UseBlanksWithinSameSeries and
        /// SubtractBlanksInSearchScope maps to UseOtherBlanks. Any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static BlankSubtractionMode MapBlankSubtractionMode(KineticsAffinityBusiness.BlankSubtraction.BlankSubtractionMode blankSubtractionMode)
        {
            switch (blankSubtractionMode)
            {
                case KineticsAffinityBusiness.BlankSubtraction.BlankSubtractionMode.NoSubtraction:
                    return BlankSubtractionMode.NoSubtraction;
                case KineticsAffinityBusiness.BlankSubtraction.BlankSubtractionMode.SubtractSameSolutionBlanks:
                    return BlankSubtractionMode.UseBlanksWithinSameSeries;
                case KineticsAffinityBusiness.BlankSubtraction.BlankSubtractionMode.SubtractBlanksInSearchScope:
                    return BlankSubtractionMode.UseOtherBlanks;
                default:
                    throw new ArgumentOutOfRangeException(nameof(blankSubtractionMode), blankSubtractionMode, null);
            }
        }

        public static string GetQualityControlMessage(QualityControlMessage message)
        {
            // The item view model holds the message text; the status does not affect it.
            return new QualityControlItemViewModel(QualityControlResultStatus.None, message).Text;
        }

        /// <summary>
        /// Builds one result group per series and adds it to evalItem's kinetics-affinity
        /// CurveGroups. The group keys are used as they are, without the "All" replacement that
        /// AddSeriesData applies. When a map is given, every series key must be in it: a missing
        /// key throws KeyNotFoundException, and a null key throws ArgumentNullException. The catch
        /// turns either error into a failed result.
        /// </summary>
        public static EvaluationExportResult AddSpecificGroupData(KineticsAffinityViewModel kineticsAffinityViewModel
            , List<SeriesModel> sortedSeries
            , Dictionary<string, int> groupKeyToNumberMap
            , bool isIncludeGuidingCurves
            , EvaluationItem evalItem)
        {
            var result = new EvaluationExportResult();

            try
            {
                foreach (var series in sortedSeries)
                {
                    // Create a curve group. This represents a series.
                    var curveGroup = new KineticsAffinityCurveGroup
                    {
                        GroupKey = series.GroupKey
                    };
                    // With a null map, GroupNumber is left at its default instead of being looked
                    // up.
                    if (groupKeyToNumberMap != null)
                    {
                        curveGroup.GroupNumber = groupKeyToNumberMap[series.GroupKey];
                    }

                    // The groups are filled in this order. AddFitParameterResults is the step that
                    // attaches the group to evalItem, so if an error occurs in quality control,
                    // the group is never attached. If the error occurs during the guide curves,
                    // the group is already attached but has no extrapolated curves.
                    AddQualityControls(series, curveGroup);
                    AddFitParameterResults(evalItem, curveGroup, series);
                    AddExtrapolatedAffinityFitCurves(kineticsAffinityViewModel, series, isIncludeGuidingCurves, curveGroup);
                }
            }
            catch (Exception exp)
            {
                result.IsSuccess = false;
                result.ErrorDescription = "Failed to add kinetics sample curve data.";
                result.ErrorDescriptionDetailed = exp.Message;
            }

            return result;
        }

        /// <summary>
        /// Adds exactly five QualityControl entries in a fixed order: curvature, instrument limits,
        /// RI, residuals, U-value. Keeping this order lets a consumer identify each check by its
        /// position. When the series has no quality control results, the QualityControl list is
        /// left unset rather than empty.
        /// </summary>
        private static void AddQualityControls(SeriesModel series, KineticsAffinityCurveGroup curveGroup)
        {
            if (series.CurrentQualityControlResults != null)
            {
                curveGroup.QualityControl = new List<QualityControl>();
                var qualityControlItems = new List<QualityControlItem>
                {
                    QualityControlItem.CreateInstance(series.CurrentQualityControlResults.CurvatureMessage, series.CurrentQualityControlResults.CurvatureColor),
                    QualityControlItem.CreateInstance(series.CurrentQualityControlResults.InstrumentLimitsMessage, series.CurrentQualityControlResults.InstrumentLimitsColor),
                    QualityControlItem.CreateInstance(series.CurrentQualityControlResults.RIMessage, series.CurrentQualityControlResults.RIColor),
                    QualityControlItem.CreateInstance(series.CurrentQualityControlResults.ResidualsMessage, series.CurrentQualityControlResults.ResidualsColor),
                    QualityControlItem.CreateInstance(series.CurrentQualityControlResults.UValueMessage, series.CurrentQualityControlResults.UValueColor),
                };

                foreach (var qualityControlItem in qualityControlItems)
                {
                    var qualityControl = new QualityControl();
                    // A check whose message is None still adds an empty QualityControl, so the
                    // list keeps five entries and each check keeps its position.
                    if (qualityControlItem.QualityControlMessage != QualityControlMessage.None)
                    {
                        qualityControl.Severity = GetQualityControlSeverity(qualityControlItem.Color).ToEnumData();
                        // The message enum is mapped by name into the export's own
                        // QualityControlMessage type, so both enums need matching member names for
                        // the mapping to succeed.
                        qualityControl.Message = EnumHelper.MapByName<Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups.KineticsAffinity.QualityControlMessage>(qualityControlItem.QualityControlMessage).ToEnumData();
                        qualityControl.MessageText = GetQualityControlMessage(qualityControlItem.QualityControlMessage);
                    }
                    curveGroup.QualityControl.Add(qualityControl);
                }
            }
        }

        /// <summary>
        /// Creates a fresh parameter table and fills only the sections whose fits exist. For
        /// example, a series with only an affinity fit gets AffinityParameters, while its kinetics
        /// and sensorgram sections stay unset. It also sets the acceptance state and then adds the
        /// group to evalItem.
        /// </summary>
        private static void AddFitParameterResults(EvaluationItem evalItem, KineticsAffinityCurveGroup curveGroup, SeriesModel series)
        {
            curveGroup.FitParameterResults = new ParameterTables();
            if (series.FitExistsAffinity)
            {
                curveGroup.FitParameterResults.AffinityParameters = GetSeriesParameters(series.CurrentFitModelAffinity);
            }
            if (series.FitExistsKinetics)
            {
                curveGroup.FitParameterResults.KineticsParameters = GetSeriesParameters(series.CurrentFitModelKinetics);
                // Kinetics fits also supply the per-curve sensorgram table, which holds the values
                // that differ between curves. The global table above holds the values that are
                // shared by all curves.
                curveGroup.FitParameterResults.SensorgramParameters = GetLocalParameters(series.CurrentFitModelKinetics);
            }

            curveGroup.AcceptanceState = EnumHelper.MapByName<AcceptanceState>(series.AcceptanceState).ToEnumData();
            evalItem.EvaluationItemTypeSpecific.KineticsAffinity.CurveGroups.Add(curveGroup);
        }

        /// <summary>
        /// AffinityGuidesGroupData is always assigned, so consumers get an object even when nothing
        /// is extrapolated. Its extrapolated curves are filled only if either dashboard view has
        /// affinity extrapolation switched on.
        /// </summary>
        private static void AddExtrapolatedAffinityFitCurves(KineticsAffinityViewModel kineticsAffinityViewModel, SeriesModel series, bool isIncludeGuidingCurves, KineticsAffinityCurveGroup curveGroup)
        {
            curveGroup.AffinityGuidesGroupData = new AffinityGuidesGroupData();
            var isDashboardAffinityExtrapolated = kineticsAffinityViewModel.DashboardSensorgramsViewModel.ExtrapolateAffinityCurves;
            var isDashboardKineticsAffinityExtrapolated = kineticsAffinityViewModel.DashboardThumbnailsViewModel.KineticsThumbnailsViewModel.ExtrapolateAffinityCurves;
            if (isDashboardAffinityExtrapolated || isDashboardKineticsAffinityExtrapolated)
            {
                // A series view model is created from the thumbnails dashboard for this export; it
                // is the one passed to the curve generation below.
                var seriesViewModel = kineticsAffinityViewModel.DashboardThumbnailsViewModel.CreateSeriesViewModel(series);
                var isXAffinityLogScale = kineticsAffinityViewModel.Model.ThumbnailSettings.AffinityXLogAxisSettings.IsLogarithmicScale;

                var extrapolatedFittedCurves = ExportServiceKineticsAffinityPlotChart.GetAffinityFitCurves(series, isXAffinityLogScale, seriesViewModel, true, isIncludeGuidingCurves);
                curveGroup.AffinityGuidesGroupData.ExtrapolatedFittedCurves = extrapolatedFittedCurves;
            }
        }

        /// <summary>
        /// Lists the shared (global) parameters as label/value pairs: for each parameter, its value
        /// and then its T-value, each only when it is not null. Chi² follows, and then the U-value
        /// if it has one. Drift parameters that have only a single option are left out.
        /// </summary>
        private static List<ParameterAndValue> GetSeriesParameters(FitModel fitModel)
        {
            var parametersAndValues = new List<ParameterAndValue>();

            var templateParameters = fitModel.TemplateParametersWithSameValueForAllCurves.Where(t => !t.IsDriftWithSingleOption).ToList();
            foreach (var templateParameter in templateParameters)
            {
                var parameterValue = fitModel.GetGlobalParameterValue(templateParameter.Name, FittedParameterType.Value);
                if (parameterValue != null)
                {
                    parametersAndValues.Add(new ParameterAndValue(templateParameter.NameAndUnit, parameterValue));
                }
                var parameterTValue = fitModel.GetGlobalParameterValue(templateParameter.Name, FittedParameterType.Tvalue);
                if (parameterTValue != null)
                {
                    // The T-value label uses the bare parameter name, while the value above it
                    // uses name plus unit. For a parameter named ka, for example, the label is
                    // "T(ka)".
                    parametersAndValues.Add(new ParameterAndValue("T(" + templateParameter.Name + ")", parameterTValue));
                }
            }

            // Chi² is added for every fit, even when no parameter rows were added.
            parametersAndValues.Add(new ParameterAndValue("Chi² (RU²)", fitModel.Results.Chi2));
            if (fitModel.Results.UValueTimes100.HasValue)
            {
                parametersAndValues.Add(new ParameterAndValue("U-value", fitModel.Results.UValueTimes100));
            }

            return parametersAndValues;
        }

        /// <summary>
        /// Builds one CurveFitResult per included sample curve. Each result holds only the
        /// parameters whose values differ between curves; shared values go to GetSeriesParameters
        /// instead. The concentration and flow rate are stored in their own fields rather than in
        /// the parameter list.
        /// </summary>
        private static List<CurveFitResult> GetLocalParameters(FitModel fitModel)
        {
            var curveFitResults = new List<CurveFitResult>();

            foreach (var curveModel in fitModel.Series.AllIncludedSampleCurves)
            {
                var curveFitResult = new CurveFitResult
                {
                    CurveId = string.Format(NumberFormatInfo.CurrentInfo, "#{0}: {1}", curveModel.CurveOrigin.CycleNumber, CurveIdentifierStringProvider.CurveName(curveModel))
                };
                var parametersAndValues = new List<ParameterAndValue>();

                foreach (var templateParameter in fitModel.Settings.TemplateParameters)
                {
                    if (!fitModel.HasSameValueForAllCurves(templateParameter))
                    {
                        // Parameters not injected on every cycle are stored per injection under
                        // the names "name#1", "name#2" and so on.
                        if (templateParameter.Injection != ParameterInjection.Always)
                        {
                            // Injection concentrations (like Conc1...9)
                            var concentrations = new List<double?>();
                            var injectionIndex = 1;
                            var abort = false;
                            // Reads name#1, name#2 and so on until the first lookup that returns
                            // null. For example, if Conc#1 is 10, Conc#2 is 20 and Conc#3 is
                            // absent, the list holds 10 and 20. If #1 is already absent, the list
                            // is empty.
                            do
                            {
                                var concentration = GetParameter(fitModel, curveModel, templateParameter.Name + "#" + injectionIndex);
                                if (concentration == null)
                                {
                                    abort = true;
                                }
                                else
                                {
                                    concentrations.Add(concentration);
                                    ++injectionIndex;
                                }
                            }
                            while (!abort);

                            if (IsTemplateParameterConcentration(templateParameter))
                            {
                                // concentrations so far are only exported as one concatenated string
                                curveFitResult.Concentration = string.Join("  ", concentrations);
                            }
                            else
                            {
                                // For injection parameters other than concentration, only the
                                // first injection's value (name#1) is exported, although the loop
                                // above has collected all the injections.
                                parametersAndValues.AddRange(GetParametersAndValues(fitModel, curveModel, templateParameter, templateParameter.Name + "#1"));
                            }
                        }
                        else if (IsTemplateParameterFlowRate(templateParameter))
                        {
                            // Flow rate is taken as a plain value under the bare name "f" and is
                            // not added to the parameter list; it stays null if the fit has no
                            // such parameter.
                            curveFitResult.FlowRate = GetParameter(fitModel, curveModel, templateParameter.Name);
                        }
                        else 
                        {
                            parametersAndValues.AddRange(GetParametersAndValues(fitModel, curveModel, templateParameter, templateParameter.Name));
                        }
                    }
                }
                
                // CurveFitParameterResults is left unset, rather than set to an empty list, when
                // no varying parameter produced a value.
                if (parametersAndValues.Count > 0)
                {
                    curveFitResult.CurveFitParameterResults = parametersAndValues;
                }
                curveFitResults.Add(curveFitResult);
            }

            return curveFitResults;
        }

        /// <summary>
        /// Looks up a single fitted parameter for one curve under the given name and returns
        /// nothing if it is missing. Otherwise it returns the value, followed by the T-value only
        /// when the template marks the parameter as local or global.
        /// </summary>
        private static List<ParameterAndValue> GetParametersAndValues(FitModel fitModel, KinCurveModel curve, TemplateParameterItem templateParameterItem, string parameterName)
        {
            var parametersAndValues = new List<ParameterAndValue>();

            var fittedParameterItem = fitModel.Results.GetParameter(curve.CurveKey.AsString(), parameterName);
            if (fittedParameterItem == null)
            {
                return parametersAndValues;
            }

            parametersAndValues.Add(new ParameterAndValue(templateParameterItem.NameAndUnit, fittedParameterItem.Value));
            if (templateParameterItem.IsLocal || templateParameterItem.IsGlobal)
            {
                parametersAndValues.Add(new ParameterAndValue("T(" + templateParameterItem.Name + ")", fittedParameterItem.Tvalue));
            }

            return parametersAndValues;
        }

        /// <summary>
        /// Returns the fitted value for one curve, or null when the fit has no parameter of that
        /// name. The injection loop in GetLocalParameters relies on that null to stop.
        /// </summary>
        private static double? GetParameter(FitModel fitModel, KinCurveModel curve, string parameterName)
        {
            var fittedParameterItem = fitModel.Results.GetParameter(curve.CurveKey.AsString(), parameterName);
            return fittedParameterItem?.Value;
        }

        /// <summary>
        /// Maps the quality control colour to an export severity: Blue gives RecommendationAndGray
        /// and Yellow gives WarningAndOrange, while Red, Green and None map directly. Any other
        /// value throws ArgumentOutOfRangeException.
        /// </summary>
        private static QualityControlSeverity GetQualityControlSeverity(QualityControlResultStatus qualityControlResultStatus)
        {
            switch (qualityControlResultStatus)
            {
                case QualityControlResultStatus.Blue:
                    return QualityControlSeverity.RecommendationAndGray;
                case QualityControlResultStatus.Red:
                    return QualityControlSeverity.FailAndRed;
                case QualityControlResultStatus.Yellow:
                    return QualityControlSeverity.WarningAndOrange;
                case QualityControlResultStatus.Green:
                    return QualityControlSeverity.PassAndGreen;
                case QualityControlResultStatus.None:
                    return QualityControlSeverity.None;
                default:
                    throw new ArgumentOutOfRangeException(nameof(qualityControlResultStatus), qualityControlResultStatus, null);
            }
        }

        /// <summary>
        /// Pairs a quality control message with its colour, so that AddQualityControls can handle
        /// all five checks in one loop. Instances can be created only through CreateInstance.
        /// </summary>
        private class QualityControlItem
        {
            internal QualityControlMessage QualityControlMessage { get; set; }
            internal QualityControlResultStatus Color { get; set; }

            private QualityControlItem(QualityControlMessage qualityControlMessage, QualityControlResultStatus color)
            {
                QualityControlMessage = qualityControlMessage;
                Color = color;
            }

            internal static QualityControlItem CreateInstance(QualityControlMessage qualityControlMessage, QualityControlResultStatus color)
            {
                return new QualityControlItem(qualityControlMessage, color);
            }
        }
    }
}
