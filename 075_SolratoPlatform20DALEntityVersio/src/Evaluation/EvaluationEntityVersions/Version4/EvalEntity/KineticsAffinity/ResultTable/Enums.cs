/*
 * Names the general and quality columns of the kinetics and affinity result table. Both are data
 * contracts in the empty namespace, so members serialize by name and renaming one changes the
 * written text.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// A new column needs EnumMember, because an unmarked member cannot be serialized under this
    /// contract.
    /// </summary>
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

    [DataContract(Namespace = "")]
    public enum QualityColumnDal
    {
        [EnumMember] KineticsChi2 = 0,
        [EnumMember] AffinityChi2 = 1,
    }
}
