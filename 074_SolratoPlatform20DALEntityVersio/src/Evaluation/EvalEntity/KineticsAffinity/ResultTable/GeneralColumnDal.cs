/*
 * Named general columns of the kinetics and affinity result table, each marked as an enum member.
 * Run is the zero value, so an unset field of this type reads as Run. Inserting or reordering
 * members shifts the numeric value of every later one.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable
{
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
        FlowCell,
        [EnumMember]
        ImmobilizedLigandMolecularWeight,
        [EnumMember]
        IncludedCycles,
    }
}
