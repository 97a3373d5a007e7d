/*
 * Constant display texts for showing reference flow cell sensorgrams, the ideal fragment profile
 * and adjusted sensorgrams.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.Table
{
    public static class BlsMachineLearningDisplayNames
    {
        public const string ShowReferenceSensorgramText = "Show sensorgram from reference flow cell";
        public const string ShowIdealProfileText = "Show ideal fragment sensorgram profile";

        public const string ShowAdjustedSensorgramText = "Show adjusted sensorgrams";
    }
}
