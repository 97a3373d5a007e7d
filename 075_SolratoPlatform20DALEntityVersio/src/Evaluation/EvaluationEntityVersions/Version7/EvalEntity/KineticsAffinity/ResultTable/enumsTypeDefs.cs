using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.ResultTable
{

    /// <summary>
    /// With DataContract and EnumMember the serializer writes member names, so renaming a member
    /// breaks reading of old data, while reordering does not. The empty Namespace places the
    /// contract in no XML namespace.
    /// </summary>
    [DataContract(Namespace = "")]
    public enum GeneralColumnDal
    {
        /// <summary>
        /// Run
        /// </summary>
        [EnumMember]
        Run,

        /// <summary>
        /// SeriesName
        /// </summary>
        [EnumMember]
        SeriesName,

        /// <summary>
        /// Channel
        /// </summary>
        [EnumMember]
        Channel,

        /// <summary>
        /// KineticsModelName
        /// </summary>
        [EnumMember]
        KineticsModelName,

        /// <summary>
        /// AffinityModelName
        /// </summary>
        [EnumMember]
        AffinityModelName,

        /// <summary>
        /// CurveMarkers
        /// </summary>
        [EnumMember]
        CurveMarkers,

        /// <summary>
        /// ImmobilizedLigand
        /// </summary>
        [EnumMember]
        ImmobilizedLigand,

        /// <summary>
        /// ImmobilizedLigandLevel
        /// </summary>
        [EnumMember]
        ImmobilizedLigandLevel,

        /// <summary>
        /// Temperature has an EnumMember but no summary; the name, not the position, is what the
        /// serializer writes.
        /// </summary>
        [EnumMember]
        Temperature,

        /// <summary>
        /// CyclePurpose
        /// </summary>
        [EnumMember]
        CyclePurpose,

        /// <summary>
        /// AcceptState
        /// </summary>
        [EnumMember]
        AcceptState,

        /// <summary>
        /// ControlRmax
        /// </summary>
        [EnumMember]
        ControlRmax,

        /// <summary>
        /// ControlMolecularWeight
        /// </summary>
        [EnumMember]
        ControlMolecularWeight,

        /// <summary>
        /// FlowCell
        /// </summary>
        [EnumMember]
        FlowCell
    }

    /// <summary>
    /// As with GeneralColumnDal, names are written with an empty XML namespace, so KineticsChi2 and
    /// AffinityChi2 must keep their spelling.
    /// </summary>
    [DataContract(Namespace = "")]
    public enum QualityColumnDal
    {
        /// <summary>
        /// KineticsChi2
        /// </summary>
        [EnumMember]
        KineticsChi2,

        ///<summary>
        /// AffinityChi2
        ///</summary>
        [EnumMember]
        AffinityChi2
    }
}
