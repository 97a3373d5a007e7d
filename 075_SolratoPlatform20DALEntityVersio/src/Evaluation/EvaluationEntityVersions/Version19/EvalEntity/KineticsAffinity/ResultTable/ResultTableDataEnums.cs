/*
 * Column identifiers for a result table in three groups: general, machine-learning and quality
 * columns. Each group counts from 0 in declaration order.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// Run is 0, and IncludedCycles is last at 15.
    /// </summary>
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

    /// <summary>
    /// In this file, only this enum carries DataContract with an empty namespace, so
    /// DataContractSerializer writes its members by name; Classification is 0 and
    /// KdFittedRmaxDividedByKdConstantRmax is 4.
    /// </summary>
    [DataContract(Namespace = "")]
    public enum MachineLearningColumnDal
    {
        [EnumMember]
        Classification,
        [EnumMember]
        AcceptanceCertainty,
        [EnumMember]
        BaselineDifference,  
        [EnumMember]
        RmaxDividedByExpectedRmax,
        [EnumMember]
        KdFittedRmaxDividedByKdConstantRmax,
    }

    public enum QualityColumnDal
    {
        [EnumMember]
        KineticsChi2,
        [EnumMember]
        AffinityChi2,
    }
}
