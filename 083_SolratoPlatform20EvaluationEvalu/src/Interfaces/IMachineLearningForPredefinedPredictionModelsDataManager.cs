/*
 * Imports predefined prediction models and updates a predefined methods file from a models file
 * name.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public interface IMachineLearningForPredefinedPredictionModelsDataManager
    {
        void Import();
        void UpdatePredefinedMethodsFile(string methodsFileName, string modelsFileName);
    }
}
