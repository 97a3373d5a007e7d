/*
 * Column kinds for the kinetics and affinity result table, split into general columns and
 * chi-squared quality columns.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// Both enums are data contracts with an empty namespace, so DataContractSerializer writes
    /// members by name. Renaming one changes its serialized form, and a member without EnumMember
    /// could not be serialized.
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

    [DataContract(Namespace = "")]
    public enum QualityColumnDal
    {
        [EnumMember]
        KineticsChi2,

        [EnumMember]
        AffinityChi2
    }
}
