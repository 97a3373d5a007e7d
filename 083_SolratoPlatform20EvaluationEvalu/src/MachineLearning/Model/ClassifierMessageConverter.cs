/*
 * Translates between classifier messages and evaluation template message types through one fixed
 * table of eight pairs and an inverse that is derived from it. Conversions in both directions
 * throw for values outside the table, so IsPredictMessage is the check to use before converting a
 * template type.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model
{
    public static class ClassifierMessageConverter
    {
        /// <summary>
        /// The mapping must stay one-to-one, because the inverse is built from it and two keys
        /// sharing a value would make type initialization fail.
        /// </summary>
        private static readonly IReadOnlyDictionary<ClassifierMessage, EvaluationTemplateMessageType> Map1 = new Dictionary<ClassifierMessage, EvaluationTemplateMessageType>
        {
            [ClassifierMessage.PredictionNotPerformedForAllBindingLevelScreen] = EvaluationTemplateMessageType.PredictionNotPerformedForAllBindingLevelScreen,
            [ClassifierMessage.PredictionNotPerformedForAllAffinityScreen] = EvaluationTemplateMessageType.PredictionNotPerformedForAllAffinityScreen,
            [ClassifierMessage.ExpectedRmaxControls] = EvaluationTemplateMessageType.ExpectedRmaxControlsNotAvailable,
            [ClassifierMessage.ExpectedRmaxSamples] = EvaluationTemplateMessageType.ExpectedRmaxSamplesNotAvailable,
            [ClassifierMessage.ReportPointsMissing] = EvaluationTemplateMessageType.ReportPointsMissing,
            [ClassifierMessage.NoActiveCurves] = EvaluationTemplateMessageType.NoActiveCurvesAvailable,
            [ClassifierMessage.ModelEmpty] = EvaluationTemplateMessageType.PredictionModelEmpty,
            [ClassifierMessage.ApplicationVersionNotSupported] = EvaluationTemplateMessageType.PredictionModelApplicationVersionNotSupported
        };

        /// <summary>
        /// Deriving the inverse from Map1 means adding a pair there updates both directions.
        /// </summary>
        private static readonly IReadOnlyDictionary<EvaluationTemplateMessageType, ClassifierMessage> Map2 = Map1.ToDictionary(p => p.Value, p => p.Key);

        public static EvaluationTemplateMessageType ToEvaluationTemplateMessageType(this ClassifierMessage message)
        {
            // The indexer throws KeyNotFoundException for a message that is not in Map1.
            return Map1[message];
        }

        public static ClassifierMessage ToClassifierMessage(this EvaluationTemplateMessageType templateMessage)
        {
            // Template types that are not predict messages throw KeyNotFoundException here, so
            // call IsPredictMessage first.
            return Map2[templateMessage];
        }

        /// <summary>
        /// Returns true if this can be converted to <see cref="ClassifierMessage"/>.
        /// </summary>
        public static bool IsPredictMessage(this EvaluationTemplateMessageType templateMessage)
        {
            // For example, PredictionModelEmpty gives true, while any template type outside the
            // eight mapped values gives false.
            return Map2.ContainsKey(templateMessage);
        }
    }
}
