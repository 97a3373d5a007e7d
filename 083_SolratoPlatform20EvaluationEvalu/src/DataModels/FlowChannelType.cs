
/*
 * Flow channels one to eight stored as short. Zero means not applicable and is also the default
 * value.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public enum FlowChannelType : short
    {
        NotApplicable = 0,
        Channel1 = 1,
        Channel2 = 2,
        Channel3 = 3,
        Channel4 = 4,
        Channel5 = 5,
        Channel6 = 6,
        Channel7 = 7,
        Channel8 = 8
    }
}
