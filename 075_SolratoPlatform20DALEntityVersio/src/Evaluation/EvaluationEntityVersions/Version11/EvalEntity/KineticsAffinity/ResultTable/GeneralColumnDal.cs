/*
 * Names the general columns of the kinetics and affinity result table, as data contract members
 * with fixed integers 0 to 13.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.ResultTable
{
    using System.Runtime.Serialization;

    [DataContract(Namespace="")]
    public enum GeneralColumnDal
    {
        /// <summary>
        /// Each member keeps both its integer and its name, since renaming or renumbering one
        /// changes how serialized values map back to columns.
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
        FlowCell = 13   
    }
}
