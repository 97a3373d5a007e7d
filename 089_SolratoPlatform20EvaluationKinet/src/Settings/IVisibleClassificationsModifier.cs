using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    /// <summary>
    /// The selected <see cref="ClassificationType"/> to filter the visible sensorgrams.
    /// </summary>
    public interface IVisibleClassificationsModifier
    {
        /// <summary>
        /// Show the <paramref name="classification"/> in addition to the previously selected classifications.
        /// </summary>
        void ShowClassification(ClassificationType classification);

        /// <summary>
        /// Show the <paramref name="classifications"/> in addition to the previously selected classifications.
        /// </summary>
        void ShowClassifications(IEnumerable<ClassificationType> classifications);
    }
}
