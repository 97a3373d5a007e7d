using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template
{
    /// <summary>
    /// Implementation of <see cref="IGroupTemplateModel"/> for EpitopeBinning that stores group settings.
    /// </summary>
    public class EpitopeBinningGroupTemplateModel : IGroupTemplateModel
    {
        /// <summary>
        /// Creates new group template model.
        /// </summary>
        public EpitopeBinningGroupTemplateModel(EpitopeBinningTemplateGroupModel groupModel)
        {
            GroupId = groupModel.GroupId;
            // A null group id marks the default group, which carries no limits and leaves every
            // numeric property at zero.
            IsDefaults = GroupId == null;
            if (IsDefaults)
            {
                return;
            }

            // Values are rounded to one decimal, half away from zero, so near-equal groups compare
            // equal. For example, 2.45 becomes 2.5 and -2.45 becomes -2.5.
            LowerLimit = Math.Round(groupModel.LowerLimit, 1, MidpointRounding.AwayFromZero);
            UpperLimit = Math.Round(groupModel.UpperLimit, 1, MidpointRounding.AwayFromZero);
            // The integration positions are rounded as doubles before being narrowed to float.
            LeftIntegrationPos =
                (float)Math.Round(groupModel.LeftIntegrationPos, 1, MidpointRounding.AwayFromZero);
            RightIntegrationPos =
                (float)Math.Round(groupModel.RightIntegrationPos, 1, MidpointRounding.AwayFromZero);
        }

        /// <inheritdoc cref="IGroupTemplateModel"/>.
        public string GroupId { get; }

        /// <inheritdoc cref="IGroupTemplateModel"/>.
        public bool IsDefaults { get; }

        /// <summary>
        /// Gets the lower limit.
        /// </summary>
        public double LowerLimit { get; }

        /// <summary>
        /// Gets the upper limit.
        /// </summary>
        public double UpperLimit { get; }

        /// <summary>
        /// Gets the left integration position.
        /// </summary>
        public float LeftIntegrationPos { get; }

        /// <summary>
        /// Gets the right integration position.
        /// </summary>
        public float RightIntegrationPos { get; }
    }

    /// <summary>
    /// Provides method to map to or from EpitopeBinning model, entity or dto.
    /// </summary>
    public static class EpitopeBinningMethodCreatorMapper
    {
        /// <summary>
        /// Map the given templateModel of EpitopeBinning group setting to a distinct GroupSettings from current datafile.
        /// </summary>
        /// <returns>An IEnumerable of EpitopeBinningGroupTemplateModel that is mapped from the given template.</returns>
        /// <param name="templateModel">
        /// EpitopeBinningTemplateSensorgramModel containing group setting to be mapped.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// When <paramref name="templateModel"/> is null.
        /// </exception>
        public static IEnumerable<EpitopeBinningGroupTemplateModel> GetDistinctGroupSettings(
            EpitopeBinningTemplateSensorgramModel templateModel)
        {
            if (templateModel == null)
            {
                throw new ArgumentNullException(nameof(templateModel));
            }

            // Duplicates are removed with GroupTemplateModelComparer, and ToList fixes the result
            // so later changes to Groups do not affect it.
            return templateModel.Groups.
                                 Select(g => new EpitopeBinningGroupTemplateModel(g)).
                                 Distinct(new GroupTemplateModelComparer<EpitopeBinningGroupTemplateModel>()).ToList();
        }

        /// <summary>
        /// Prepare the given template model for application.
        /// </summary>
        /// <param name="templateModel">The template model to prepare.</param>
        /// <param name="groupId">The group ID to prepare for.</param>
        /// <exception cref="ArgumentNullException"><paramref name="templateModel"/> is null.</exception>
        public static void PrepareMethod(EpitopeBinningTemplateSensorgramModel templateModel, string groupId)
        {
            if (templateModel == null)
            {
                throw new ArgumentNullException(nameof(templateModel));
            }

            // Remove any groups not matching current group
            templateModel.Groups.RemoveAll(g => !String.Equals(g.GroupId, groupId, StringComparison.Ordinal));
        }
    }
}
