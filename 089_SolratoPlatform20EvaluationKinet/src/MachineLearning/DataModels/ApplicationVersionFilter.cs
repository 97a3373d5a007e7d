/*
 * Choice among all items, only selected ones, or selected ones without read-only entries.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels
{
    public enum ApplicationVersionFilter
    {
        All,
        Selected,
        SelectedSkipReadOnly
    }
}
