/*
 * Nine step purposes valued 0 to 8, with None as the zero default and Immobilization last at 8.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Enums
{
    public enum StepPurposeTypeDal
    {
        None,
        Startup,
        Analysis,
        SolventCorrection,
        RmaxControl,
        ChannelNormalization,
        Conditioning,
        General,
        Immobilization,
    }
}
