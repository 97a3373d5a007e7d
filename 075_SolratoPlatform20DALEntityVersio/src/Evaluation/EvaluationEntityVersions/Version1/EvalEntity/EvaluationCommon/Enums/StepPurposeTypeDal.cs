/*
 * Step purposes with explicit codes, from None at 0 to Immobilization at 8, each integer fixed
 * regardless of member order.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Enums
{
    public enum StepPurposeTypeDal
    {
        None = 0,
        Startup = 1,
        Analysis = 2,
        SolventCorrection = 3,
        RmaxControl = 4,
        ChannelNormalization = 5,
        Conditioning = 6,
        General = 7,
        Immobilization = 8
    }
}
