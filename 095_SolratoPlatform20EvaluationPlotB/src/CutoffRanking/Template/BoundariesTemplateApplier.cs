/*
 * Copies the boundary setup of an evaluation template onto an evaluation's boundaries settings.
 * After checking its arguments, it sets the evaluation to the template's mode and, for the three
 * cutoff modes, pushes the template's single boundary value into the boundary of every group in
 * the evaluation. Group boundaries are fetched per group from the settings object, so the writes
 * land in the entities it holds. It returns true on every path that does not throw.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.GroupBoundaries;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.Template
{
    internal static class BoundariesTemplateApplier
    {
        public static bool Apply(BoundariesTemplateModel templateModel, BoundariesSettings evaluationModel, IEvaluationTemplateLogger logger)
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

            // With no template boundaries the mode is left unchanged too, even for None and
            // Ranking, which use no boundary value.
            if (templateModel.Boundaries == null || !templateModel.Boundaries.Any())
            {
                return true;
            }

            switch (templateModel.BoundariesMode)
            {

                case BoundariesMode.None:
                    {
                        evaluationModel.BoundariesMode = BoundariesMode.None;
                        break;
                    }

                case BoundariesMode.CutOffControlBased:
                    {
                        evaluationModel.BoundariesMode = BoundariesMode.CutOffControlBased;
                        // Single() throws unless the template holds exactly one boundary; the same
                        // applies in the binding-level and manual cases.
                        var boundary = templateModel.Boundaries.Single();
                        foreach (ControlBasedGroupBoundary controlBasedGroupBoundary in from @group in evaluationModel.Groups
                                                           select evaluationModel.ControlBasedBoundaryFor(@group))
                        {
                            // Value types other than Response and StandardDeviation are skipped
                            // for control-based groups.
                            switch (boundary.BoundaryValueType)
                            {
                                case BoundaryValueType.Response:
                                    controlBasedGroupBoundary.Response = boundary.Value;
                                    break;
                                case BoundaryValueType.StandardDeviation:
                                    controlBasedGroupBoundary.StandardDeviation = boundary.Value;
                                    break;
                            }
                        }

                        break;
                    }

                case BoundariesMode.CutOffBindingLevelScreen:
                    {
                        evaluationModel.BoundariesMode = BoundariesMode.CutOffBindingLevelScreen;
                        var boundary = templateModel.Boundaries.Single();
                        foreach (BindingLevelGroupBoundary bindingBoundary in from @group in evaluationModel.Groups
                                                          select evaluationModel.BindingLevelBoundaryFor(@group))
                        {
                            // Only the template's percentage is copied; each group's boundary then
                            // derives its own response and binding level from its own points.
                            bindingBoundary.PercentHits = boundary.PercentHits;
                        }

                        // The curve-quality setting indices are carried over from the template
                        // only in binding-level mode.
                        evaluationModel.SlopeSettingIndex = templateModel.SlopeSettingIndex;
                        evaluationModel.SlowDissociationSettingIndex = templateModel.SlowDissociationSettingIndex;
                        evaluationModel.RLargerThanRmaxSettingIndex = templateModel.RLargerThanRmaxSettingIndex;
                        break;
                    }

                case BoundariesMode.CutOffManual:
                    {
                        evaluationModel.BoundariesMode = BoundariesMode.CutOffManual;
                        var boundary = templateModel.Boundaries.Single();
                        foreach (IGroupBoundary groupBoundary in from @group in evaluationModel.Groups
                                                                 select evaluationModel.BoundaryFor(@group))
                        {
                            // Manual boundaries take only a response; any other template value
                            // type leaves the groups unchanged.
                            if (boundary.BoundaryValueType == BoundaryValueType.Response)
                            {
                                groupBoundary.Response = boundary.Value;
                            }
                        }
                        break;
                    }
                case BoundariesMode.Ranking:
                    {
                        // Ranking mode only switches the mode; the rankings themselves are not
                        // copied here.
                        evaluationModel.BoundariesMode = BoundariesMode.Ranking;
                        break;
                    }
            }

            return true;

        }
    }
}
