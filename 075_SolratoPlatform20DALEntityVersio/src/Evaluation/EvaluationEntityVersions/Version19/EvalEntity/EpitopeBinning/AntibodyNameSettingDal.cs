/*
 * Antibody name form: FullName (0, the default) or ShortName (1).
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning
{
    public enum AntibodyNameSettingDal
    {
        FullName,
        ShortName
    }
}
