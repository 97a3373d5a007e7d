/*
 * Chooses full or short antibody names; FullName is 0 and so the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning
{
    public enum AntibodyNameSettingDal
    {
        FullName,
        ShortName
    }
}
