/*
 * Pushes saved axis settings from a template onto a live plot model and reports, through a boolean
 * and the template logger, whether every selection could be honoured. Apply handles sources,
 * report points and columns in a fixed order: left Y, bottom X, right Y, then channel-by-channel.
 * It stops at the first axis whose selection is not available. ApplyResponseTypes is a separate
 * pass over the same axes for response types. Each helper writes the axis source before checking
 * the selection, so after a failure the earlier axes and the failing axis's source are already
 * changed.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.AxisHandling;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.Template
{
    internal static class AxisSettingsTemplateApplier
    {
        /// <summary>
        /// Returns false as soon as a helper logs a message. The report point reset at the end runs
        /// only when every axis step succeeds.
        /// </summary>
        public static bool Apply(AxisSettingsTemplateModel templateModel, PlotModel evaluationModel, bool isChannelByChannel, ICurvePointSourceEntityMapper curvePointSourceEntityMapper, IEvaluationTemplateLogger logger)
        {
            if (templateModel == null)
            {
                throw new ArgumentNullException(nameof(templateModel));
            }

            if (evaluationModel == null)
            {
                throw new ArgumentNullException(nameof(evaluationModel));
            }

            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            if (!ApplyLeftYAxisTemplateTo(templateModel, evaluationModel, curvePointSourceEntityMapper, logger))
            {
                return false;
            }

            if (!ApplyXAxisTemplateTo(templateModel, evaluationModel, curvePointSourceEntityMapper, logger))
            {
                return false;
            }

            if (!ApplyRightYAxisTemplateTo(templateModel, evaluationModel, curvePointSourceEntityMapper, logger))
            {
                return false;
            }

            // Short-circuiting means the channel-by-channel helper does not run at all for other
            // plots, so that axis keeps its previous source and selections.
            if (isChannelByChannel && !ApplyChByChAxisTemplateTo(templateModel, evaluationModel, curvePointSourceEntityMapper, logger))
            {
                return false;
            }

            // This runs on all four axes, so it also covers the channel-by-channel axis when
            // isChannelByChannel is false and the right axis when PlotRightYaxisColumn is false.
            SetSelectedReportPointToPrioritizedReportPointWhenAxisSourceIsNotReportPoint(evaluationModel);

            return true;
        }

        /// <summary>
        /// Only axes whose current source is ReportPoint take a response type, so this depends on
        /// the sources already on the model. Called after Apply, it sees the template's sources;
        /// called before, it sees the previous ones.
        /// </summary>
        public static bool ApplyResponseTypes(AxisSettingsTemplateModel templateModel, PlotModel evaluationModel, bool isChannelByChannel, IEvaluationTemplateLogger logger)
        {
            if (templateModel == null)
            {
                throw new ArgumentNullException(nameof(templateModel));
            }

            if (evaluationModel == null)
            {
                throw new ArgumentNullException(nameof(evaluationModel));
            }

            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            if (!ApplyResponseTypeAxisTemplateTo(evaluationModel.LeftAxis, evaluationModel.ResponseTypes, templateModel.SelectedLeftYResponseType, EvaluationTemplateMessageType.LeftYAxisReportPointNotAvailable, logger))
            {
                return false;
            }

            if (!ApplyResponseTypeAxisTemplateTo(evaluationModel.BottomAxis, evaluationModel.ResponseTypes, templateModel.SelectedXResponseType, EvaluationTemplateMessageType.XAxisReportPointNotAvailable, logger))
            {
                return false;
            }

            // The right axis is checked whenever its source is ReportPoint, even if
            // PlotRightYaxisColumn is false.
            if (!ApplyResponseTypeAxisTemplateTo(evaluationModel.RightAxis, evaluationModel.ResponseTypes, templateModel.SelectedRightYResponseType, EvaluationTemplateMessageType.RightYAxisReportPointNotAvailable, logger))
            {
                return false;
            }

            // Evaluated only for channel-by-channel plots, mirroring the order and condition used
            // in Apply.
            if (isChannelByChannel && !ApplyResponseTypeAxisTemplateTo(evaluationModel.ChByChLeftAxis, evaluationModel.ResponseTypes, templateModel.SelectedChByChResponseType, EvaluationTemplateMessageType.LeftYAxisReportPointNotAvailable, logger))
            {
                return false;
            }

            return true;
        }

        private static bool ApplyResponseTypeAxisTemplateTo(AxisSettingModel axisModel, System.Collections.Generic.IEnumerable<EvaluationManagement.Common.ResponseType> responseTypes, EvaluationManagement.Common.ResponseType selectedType, EvaluationTemplateMessageType potentialErrorMessage, IEvaluationTemplateLogger logger)
        {
            // Axes on any other source are skipped and count as success. Example: left axis on
            // ReportPoint, with a template type not among ResponseTypes. The message is logged,
            // false is returned and SelectedResponseType keeps its old value.
            if (axisModel.AxisSource == AxisSource.ReportPoint)
            {
                if (responseTypes.Contains(selectedType))
                {
                    axisModel.SelectedResponseType = selectedType;
                }
                else
                {
                    logger.Add(potentialErrorMessage);
                    return false;
                }
            }

            return true;
        }

        private static bool ApplyLeftYAxisTemplateTo(AxisSettingsTemplateModel templateModel, PlotModel evaluationModel, ICurvePointSourceEntityMapper curvePointSourceEntityMapper, IEvaluationTemplateLogger logger)
        {
            evaluationModel.LeftAxis.AxisSource = templateModel.PlotLeftAxisSource;

            // Resolved before the switch, so SourceFromEntity runs for the left axis even when its
            // source is not TableColumn. The X, right and channel-by-channel helpers resolve only
            // inside their TableColumn case.
            var curvePointSource = curvePointSourceEntityMapper.SourceFromEntity(templateModel.SelectedLeftYColumnId);

            // A source without a case here, such as Combined, only sets AxisSource and returns
            // true.
            switch (evaluationModel.LeftAxis.AxisSource)
            {
                case AxisSource.ReportPoint:
                    // The template's ReportPointDataModelKey must be among the plot's current
                    // ReportPoints. A report point missing from the data fails the whole apply.
                    if (evaluationModel.ReportPoints.Contains(templateModel.SelectedLeftYReportPoint))
                    {
                        evaluationModel.LeftAxis.SelectedReportPoint = templateModel.SelectedLeftYReportPoint;
                        break;
                    }

                    logger.Add(EvaluationTemplateMessageType.LeftYAxisReportPointNotAvailable);
                    return false;
                case AxisSource.TableColumn:
                    if (curvePointSource != null)
                    {
                        evaluationModel.LeftAxis.SelectedColumn = curvePointSource;
                        break;
                    }

                    logger.Add(EvaluationTemplateMessageType.LeftYAxisVariableNotAvailable);
                    return false;
            }

            return true;
        }

        private static bool ApplyXAxisTemplateTo(AxisSettingsTemplateModel templateModel, PlotModel evaluationModel, ICurvePointSourceEntityMapper curvePointSourceEntityMapper, IEvaluationTemplateLogger logger)
        {
            evaluationModel.BottomAxis.AxisSource = templateModel.PlotBottomAxisSource;

            switch (evaluationModel.BottomAxis.AxisSource)
            {
                case AxisSource.ReportPoint:
                    if (evaluationModel.ReportPoints.Contains(templateModel.SelectedXReportPoint))
                    {
                        evaluationModel.BottomAxis.SelectedReportPoint = templateModel.SelectedXReportPoint;
                        break;
                    }

                    logger.Add(EvaluationTemplateMessageType.XAxisReportPointNotAvailable);
                    return false;
                case AxisSource.TableColumn:
                    var curvePointSource = curvePointSourceEntityMapper.SourceFromEntity(templateModel.SelectedXColumnId);
                    
                    if (curvePointSource != null)
                    {
                        evaluationModel.BottomAxis.SelectedColumn = curvePointSource;
                        break;
                    }

                    logger.Add(EvaluationTemplateMessageType.XAxisVariableNotAvailable);
                    return false;
                // Combined is handled only for the bottom axis. The distribution order is copied
                // without any availability check.
                case AxisSource.Combined:
                    evaluationModel.BottomAxis.SelectedDistribution = templateModel.SelectedDistribution;
                    break;
            }

            return true;
        }

        private static bool ApplyRightYAxisTemplateTo(AxisSettingsTemplateModel templateModel, PlotModel model, ICurvePointSourceEntityMapper curvePointSourceEntityMapper, IEvaluationTemplateLogger logger)
        {
            // The flag is copied first and unconditionally. A template with the right axis
            // switched off therefore hides it and leaves its source and selections as they were.
            model.PlotRightYaxisColumn = templateModel.PlotRightYAxisColumn;

            if (!model.PlotRightYaxisColumn)
            {
                return true;
            }

            model.RightAxis.AxisSource = templateModel.PlotRightAxisSource;

            switch (model.RightAxis.AxisSource)
            {
                case AxisSource.ReportPoint:
                    if (model.ReportPoints.Contains(templateModel.SelectedRightYReportPoint))
                    {
                        model.RightAxis.SelectedReportPoint = templateModel.SelectedRightYReportPoint;
                        break;
                    }
                    
                    logger.Add(EvaluationTemplateMessageType.RightYAxisReportPointNotAvailable);
                    return false;
                case AxisSource.TableColumn:
                    var curvePointSource = curvePointSourceEntityMapper.SourceFromEntity(templateModel.SelectedRightYColumnId);
                    
                    if (curvePointSource != null)
                    {
                        model.RightAxis.SelectedColumn = curvePointSource;
                        break;
                    }
                    
                    logger.Add(EvaluationTemplateMessageType.RightYAxisVariableNotAvailable);
                    return false;
            }

            return true;
        }

        private static bool ApplyChByChAxisTemplateTo(AxisSettingsTemplateModel templateModel, PlotModel evaluationModel, ICurvePointSourceEntityMapper curvePointSourceEntityMapper, IEvaluationTemplateLogger logger)
        {
            evaluationModel.ChByChLeftAxis.AxisSource = templateModel.PlotChByChAxisSource;

            switch (evaluationModel.ChByChLeftAxis.AxisSource)
            {
                case AxisSource.ReportPoint:
                    if (evaluationModel.ReportPoints.Contains(templateModel.SelectedChByChReportPoint))
                    {
                        evaluationModel.ChByChLeftAxis.SelectedReportPoint = templateModel.SelectedChByChReportPoint;
                        break;
                    }

                    // Both failures on this axis log the left Y message types, so log entries do
                    // not tell this axis apart from the left one.
                    logger.Add(EvaluationTemplateMessageType.LeftYAxisReportPointNotAvailable);
                    return false;
                case AxisSource.TableColumn:
                    var curvePointSource = curvePointSourceEntityMapper.SourceFromEntity(templateModel.SelectedChByChColumnId);
                    
                    if (curvePointSource != null)
                    {
                        evaluationModel.ChByChLeftAxis.SelectedColumn = curvePointSource;
                        break;
                    }
                    
                    logger.Add(EvaluationTemplateMessageType.LeftYAxisVariableNotAvailable);
                    return false;
            }

            return true;
        }

        private static void SetSelectedReportPointToPrioritizedReportPointWhenAxisSourceIsNotReportPoint(PlotModel evaluationModel)
        {
            // Holds all four axes regardless of isChannelByChannel or PlotRightYaxisColumn.
            var axisModels = new[]
            {
                evaluationModel.LeftAxis,
                evaluationModel.BottomAxis,
                evaluationModel.RightAxis,
                evaluationModel.ChByChLeftAxis,
            };

            foreach (var axisModel in axisModels)
            {
                if (axisModel.AxisSource != AxisSource.ReportPoint)
                {
                    axisModel.SetSelectedReportPointToPrioritizedReportPoint();
                }
            }
        }
    }
}
