/*
 * Names the general and quality columns of the kinetics result table for DataContract
 * serialization with an empty XML namespace, each member written by name.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// Every member carries EnumMember; one added without it makes DataContractSerializer fail on
    /// that value, and renaming a member changes the text it is written as.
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
        FlowCell,
        [EnumMember]
        ImmobilizedLigandMolecularWeight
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
