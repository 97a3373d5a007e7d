/*
 * The user's answer before predicting or training: cancel, or proceed with or without a dialog.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel
{
    public enum ContinueToPredictOrTrainResponse
    {
        Cancel, OKWithoutDialog, OKWithDialog
    }
}
