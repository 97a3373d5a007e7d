/*
 * General columns of the kinetics and affinity result table, serialized as a data contract with an
 * empty namespace.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// Each member has EnumMember without a Value, so it is serialized by its name. Renaming a
    /// member changes the written form, while reordering changes only the numeric values.
    /// </summary>
    [DataContract(Namespace = "")]
    public enum GeneralColumnDal
    {
        [EnumMember]
        Run,
        [EnumMember]
        SeriesName,
        [EnumMember]
        Channel,
        [EnumMember]
        KineticsModelName,
        [EnumMember]
        AffinityModelName,
        [EnumMember]
        CurveMarkers,
        [EnumMember]
        ImmobilizedLigand,
        [EnumMember]
        ImmobilizedLigandLevel,
        [EnumMember]
        Temperature,
        [EnumMember]
        CyclePurpose,
        [EnumMember]
        AcceptState,
        [EnumMember]
        ControlRmax,
        [EnumMember]
        ControlMolecularWeight,
        [EnumMember]
        FlowCell
    }
}
