using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using Solrato.Platform20.Evaluation.MachineLearning.Component.DataStructures;

namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Factories
{
    /// <summary>
    /// Provides methods for creating predict keys
    /// </summary>
    public static class PredictKeyFactory
    {
        /// <summary>
        /// Creates the string key.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        public static IPredictKey CreateStringKey(string text)
        {
            // Keys built from equal text are meant to refer to the same data point.
            return new StringPredictKey(text);
        }

        /// <summary>
        /// Creates the integer key.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <returns></returns>
        public static IPredictKey CreateIntegerKey(int number)
        {
            // Integer keys are an alternative to string keys for callers that number their inputs.
            return new IntegerPredictKey(number);
        }

        /// <summary>
        /// Creates the string key.
        /// </summary>
        /// <param name="trainInput">The train input.</param>
        /// <returns></returns>
        public static IPredictKey CreateStringKey(ITrainInputWithId trainInput)
        {
            // The key is run id and point id joined by a pipe, so an id that itself contains a
            // pipe can give the same key as another pair, e.g. "a|b" + "c" and "a" + "b|c".
            return CreateStringKey(trainInput.RunId + "|" + trainInput.PointId);
        }
    }
}
