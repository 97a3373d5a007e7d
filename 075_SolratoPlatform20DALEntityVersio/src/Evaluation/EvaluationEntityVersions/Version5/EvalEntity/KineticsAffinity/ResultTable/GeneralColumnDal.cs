/*
 * General result table columns, such as run, channel, model names, markers, temperature,
 * acceptance state and control values.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// The empty Namespace keeps the enum out of any XML namespace, and values are written by
    /// member name.
    /// </summary>
    [DataContract(Namespace = "") ]
    public enum GeneralColumnDal
    {
        [EnumMember] Run,
        [EnumMember] SeriesName,
        [EnumMember] Channel,
        [EnumMember] KineticsModelName,
        [EnumMember] AffinityModelName,
        [EnumMember] CurveMarkers,
        [EnumMember] ImmobilizedLigand,
        [EnumMember] ImmobilizedLigandLevel,
        [EnumMember] Temperature,
        [EnumMember] CyclePurpose,
        [EnumMember] AcceptState,
        [EnumMember] ControlRmax,
        [EnumMember] ControlMolecularWeight,
    }
}
