/*
 * Names the general and quality columns of the kinetics and affinity result table. Both are
 * data-contract enums in the empty namespace, and their members serialize by name.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.ResultTable
{
    [DataContract(Namespace = "")]
    public enum GeneralColumnDal
    {
        [EnumMember] Run = 0,
        [EnumMember] SeriesName = 1,
        [EnumMember] Channel = 2,
        [EnumMember] KineticsModelName = 3,
        [EnumMember] AffinityModelName = 4,
        [EnumMember] CurveMarkers = 5,
        [EnumMember] ImmobilizedLigand = 6,
        [EnumMember] ImmobilizedLigandLevel = 7,
        [EnumMember] Temperature = 8,
        [EnumMember] CyclePurpose = 9,
        [EnumMember] AcceptState = 10,
        [EnumMember] ControlRmax = 11,
        [EnumMember] ControlMolecularWeight = 12,
    }

    /// <summary>
    /// Only two members exist. A cast of any other integer gives a value with no name, which this
    /// contract cannot serialize.
    /// </summary>
    [DataContract(Namespace = "")]
    public enum QualityColumnDal
    {
        [EnumMember] KineticsChi2 = 0,
        [EnumMember] AffinityChi2 = 1,
    }
}
