using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.RunPropertiesEditor.Models.Template
{
    public static class EvaluationPropertiesMethodCreatorMapper
    {
        /// <summary> Cleans up data in the model that will be used for Method creation. </summary>
        public static void PrepareMethod(List<ChipSpotTemplateModel> chipSpotEdits, string groupId)
        {
            // With no group id the list is returned unchanged, and a null list is not rejected in
            // that case.
            if (string.IsNullOrEmpty(groupId))
            {
                return;
            }

            if (chipSpotEdits == null)
            {
                throw new ArgumentNullException(nameof(chipSpotEdits));
            }

            // Keeps only the spots whose group matches exactly, case included, then clears their
            // group ids.
            chipSpotEdits.RemoveAll(c => !string.Equals(c.GroupId, groupId, StringComparison.Ordinal));
            chipSpotEdits.ForEach(c => c.GroupId = null);
        }
    }
}
