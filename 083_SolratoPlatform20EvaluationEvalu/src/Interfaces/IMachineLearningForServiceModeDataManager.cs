/*
 * Service-mode upkeep of prediction models: remove all, add predefined or faked ones, write a
 * predefined models file from per-application-type file names, and update the methods file.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public interface IMachineLearningForServiceModeDataManager
    {
        void RemoveAllPredictionModels();
        void AddPredefinedPredictionModels();
        void AddFakedPredictionModels();

        void CreatePredefinedPredictionModelsFile(
            IReadOnlyDictionary<MachineLearningPredictionModelApplicationType, string> predictionModelsFileNameMap,
            string predefinedPredictionModelsFileName);

        void UpdatePredefinedMethodsFile(string methodsFileName, string modelsFileName);
    }
}
