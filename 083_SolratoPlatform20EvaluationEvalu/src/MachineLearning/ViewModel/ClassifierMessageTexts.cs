/*
 * Maps each ClassifierMessage value to a fixed user-facing explanation of why a prediction could
 * not be performed or Expected Rmax could not be calculated. Several texts share one common
 * opening and append their own reason. A static read-only dictionary, built once for the type,
 * holds the pairs that GetText looks up.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel
{
  public sealed class ClassifierMessageTexts
  {
    /// <summary>
    /// Shared opening with no final period; each derived text supplies its own ending, either a
    /// period alone, a continuing clause, or a period plus further guidance.
    /// </summary>
    private const string PredictionNotPerformedForAllCommonText = "Prediction could not be performed for all compounds since the run does not contain the required information and/or data";

    private const string PredictionNotPerformedForAllAffinityScreenText =
      PredictionNotPerformedForAllCommonText + ".";

    /// <summary>
    /// Continues the common sentence with another possible cause instead of starting a new one, so
    /// the result ends "...the required information and/or data or data is out of solvent
    /// correction range."
    /// </summary>
    private const string PredictionNotPerformedForAllBindingLevelScreenText =
      PredictionNotPerformedForAllCommonText + " or data is out of solvent correction range.";

    private const string ExpectedRmaxControlsText =
      "Expected Rmax could not be calculated for all series. Check Properties and/or Variables. Ensure that Rmax controls and MW, or ligand MW and level are included.";

    private const string ExpectedRmaxSamplesText =
      "Expected Rmax could not be calculated for all series. Check Variables. Inspect and update Analyte MW and Concentration.";

    private const string ReportPointsMissingText =
      PredictionNotPerformedForAllCommonText + ". Check that report points binding early, binding late, stability early and stability late exist and are not overlapping.";

    private const string NoActiveCurvesText =
      PredictionNotPerformedForAllCommonText + ". There are no valid active curves to predict. Check adjustments and boundaries.";

    private const string ModelEmptyText = "Prediction could not be performed since the selected model is empty. Train the model or choose another model.";

    private const string ApplicationVersionNotSupportedText = "Prediction could not be performed since the selected prediction model is not supported. Choose another model.";

    private static readonly IReadOnlyDictionary<ClassifierMessage, string> Map = new Dictionary<ClassifierMessage, string>
    {
      {ClassifierMessage.PredictionNotPerformedForAllAffinityScreen, PredictionNotPerformedForAllAffinityScreenText},
      {ClassifierMessage.PredictionNotPerformedForAllBindingLevelScreen, PredictionNotPerformedForAllBindingLevelScreenText},
      {ClassifierMessage.ExpectedRmaxControls, ExpectedRmaxControlsText},
      {ClassifierMessage.ExpectedRmaxSamples, ExpectedRmaxSamplesText},
      {ClassifierMessage.ReportPointsMissing, ReportPointsMissingText},
      {ClassifierMessage.NoActiveCurves, NoActiveCurvesText},
      {ClassifierMessage.ModelEmpty, ModelEmptyText},
      {ClassifierMessage.ApplicationVersionNotSupported, ApplicationVersionNotSupportedText}
    };

    /// <summary>
    /// Indexes the dictionary directly, so a ClassifierMessage value without an entry throws
    /// KeyNotFoundException rather than returning null or a default text.
    /// </summary>
    public static string GetText(ClassifierMessage message)
    {
      return Map[message];
    }
  }
}
