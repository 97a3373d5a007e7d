/*
 * Choice between full and short antibody names; FullName, at 0, is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning
{
    public enum AntibodyNameSettingDal
    {
        FullName,
        ShortName
    }
}
