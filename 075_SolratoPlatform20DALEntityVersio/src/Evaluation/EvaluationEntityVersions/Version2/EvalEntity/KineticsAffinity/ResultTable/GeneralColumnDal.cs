/*
 * Thirteen general result table columns, each an EnumMember of a data contract, so data contract
 * serialization writes them by name and renaming any member alters that output.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.ResultTable
{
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
        /// <summary>
        /// ControlRmax and ControlMolecularWeight are 11 and 12; inserting members above them
        /// shifts those numbers, though not their serialized names.
        /// </summary>
        [EnumMember]
        ControlRmax,
        [EnumMember]
        ControlMolecularWeight,
    }
}
