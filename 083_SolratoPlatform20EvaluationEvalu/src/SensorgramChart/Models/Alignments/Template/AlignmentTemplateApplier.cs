/*
 * Applies one saved alignment choice to the alignment models of a single axis. It finds the model
 * whose type matches the template. For injection and report-point types it passes the stored
 * detail to the matching detail applier, which selects the equal detail on that model. It returns
 * the model chosen, or null when the detail cannot be matched or the type is not handled. In the
 * unmatched case it logs an X- or Y-specific not-available message, so the caller can keep its
 * current selection.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using AlignmentType = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentType;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments.Template
{
    public static class AlignmentTemplateApplier
    {
        public static AlignmentModel Apply(AlignmentTemplateModel templateModel, ReadOnlyCollection<AlignmentModel> alignmentModels, bool xAxis, IEvaluationTemplateLogger logger)
        {
            if (templateModel == null)
                throw new ArgumentNullException(nameof(templateModel));

            if (logger == null)
                throw new ArgumentNullException(nameof(logger));

            switch (templateModel.AlignmentType)
            {
                case AlignmentType.NoAlignment:
                    // Enumerable.First throws if the list has no model of this type, so every
                    // alignment type must be present in the list.
                    var noAlignmentModel = alignmentModels.First(m => m.AlignmentType == AlignmentType.NoAlignment);
                    // No alignment has no detail, so any earlier selection is cleared.
                    noAlignmentModel.SelectedAlignmentDetail = null;
                    return noAlignmentModel;

                case AlignmentType.InjectionAlignment:
                    var injectionAlignmentModel = alignmentModels.First(m => m.AlignmentType == AlignmentType.InjectionAlignment);

                    // A missing or differently typed detail skips both the lookup and the log
                    // entry, and the method falls through to return null.
                    if (templateModel.SelectedAlignmentDetailModel is InjectionDetailTemplateModel injectionDetailTemplateModel)
                    {
                        if (InjectionDetailTemplateApplier.Apply(injectionDetailTemplateModel, injectionAlignmentModel, logger))
                        {
                            return injectionAlignmentModel;
                        }

                        // Logged only when a detail was given but no equal detail exists in the
                        // current data.
                        AddInjectionAlignmentToLogger(xAxis, logger);
                    }
                    break;

                case AlignmentType.ReportPointAlignment:
                    var reportPointAlignmentModel = alignmentModels.First(m => m.AlignmentType == AlignmentType.ReportPointAlignment);

                    if (templateModel.SelectedAlignmentDetailModel is ReportPointDetailTemplateModel reportPointDetailTemplateModel)
                    {
                        if (ReportPointDetailTemplateApplier.Apply(reportPointDetailTemplateModel, reportPointAlignmentModel, logger))
                        {
                            return reportPointAlignmentModel;
                        }

                        AddReportPointAlignmentToLogger(xAxis, logger);
                    }
                    break;
            }

            // Also reached for any alignment type without a case above.
            return null;
        }

        private static void AddInjectionAlignmentToLogger(bool xAxis, IEvaluationTemplateLogger logger)
        {
            // The axis flag picks the X or Y variant of the message.
            logger.Add(xAxis ? EvaluationMethods.EvaluationTemplateMessageType.XAdjustmentInjectionNotAvailable : EvaluationMethods.EvaluationTemplateMessageType.YAdjustmentInjectionNotAvailable);
        }

        private static void AddReportPointAlignmentToLogger(bool xAxis, IEvaluationTemplateLogger logger)
        {
            logger.Add(xAxis ? EvaluationMethods.EvaluationTemplateMessageType.XAdjustmentReportPointNotAvailable : EvaluationMethods.EvaluationTemplateMessageType.YAdjustmentReportPointNotAvailable);
        }
    }
}
