/*
 * General result table columns as a data contract with fixed numbers 0 to 14, so members can be
 * reordered in source without changing stored values; FlowCell is 13 and
 * ImmobilizedLigandMolecularWeight 14, apart from the other ligand columns at 6 and 7.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.ResultTable
{
    [DataContract(Namespace = "")]
    public enum GeneralColumnDal
    {
        /// <summary>
        /// Run is 0 and therefore the default column value.
        /// </summary>
        [EnumMember]
        Run = 0,
        [EnumMember]
        SeriesName = 1,
        [EnumMember]
        Channel = 2,
        [EnumMember]
        KineticsModelName = 3,
        [EnumMember]
        AffinityModelName = 4,
        [EnumMember]
        CurveMarkers = 5,
        [EnumMember]
        ImmobilizedLigand = 6,
        [EnumMember]
        ImmobilizedLigandLevel = 7,
        [EnumMember]
        Temperature = 8,
        [EnumMember]
        CyclePurpose = 9,
        [EnumMember]
        AcceptState = 10,
        [EnumMember]
        ControlRmax = 11,
        [EnumMember]
        ControlMolecularWeight = 12,
        [EnumMember]
        FlowCell = 13,
        [EnumMember]
        ImmobilizedLigandMolecularWeight = 14
    }
}
