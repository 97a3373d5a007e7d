using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels
{
    /// <summary>
    /// Parameter fit modes serialized by name under an empty namespace; Fixed is 0 here, whereas
    /// FitLocal is 0 in ParameterFitTypeDal.
    /// </summary>
    [DataContract(Namespace = "")]
    public enum ParameterFitDal
    {
        [EnumMember] Fixed,
        [EnumMember] FitLocal,
        [EnumMember] FitGlobal
    }
}
