/*
 * Two creation steps: SelectRuns with value 0, then SelectMethod with value 1.
 */
namespace Solrato.Platform20.Evaluation.Workflow.ViewModels
{
    public enum CreationStep
    {
        SelectRuns,
        SelectMethod
    }
}
