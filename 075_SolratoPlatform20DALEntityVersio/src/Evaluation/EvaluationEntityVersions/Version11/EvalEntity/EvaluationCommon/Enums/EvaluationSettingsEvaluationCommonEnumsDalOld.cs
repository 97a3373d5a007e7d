/*
 * Shared enums for blank subtraction type, concentration unit, control type and fit type. Only
 * ControlTypeDal is a data contract, so DataContractSerializer writes it by member name.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Enums
{
    public enum BlankSubtractionTypeDal
    {
        Nearest,
        AverageNearest,
        Preceding,
        Following
    }

    public enum ConcentrationUnitTypeDal
    {
        None,
        uM,
        ug_per_ml,
        g_per_l,
        ng_per_ml,
        mM,
        nM,
        mg_per_ml,
        M,
        pM,
        pg_per_ml,
        /// <summary>
        /// Unit and Percent follow pg_per_ml as 11 and 12, so the earlier units keep their numbers.
        /// </summary>
        Unit,
        Percent
    }

    [DataContract]
    public enum ControlTypeDal
    {
        [EnumMember]
        None,

        [EnumMember]
        PositiveControl,

        [EnumMember]
        NegativeControl,

        [EnumMember]
        BlankControl
    }

    /// <summary>
    /// None is 2, so an unset FitTypeDal reads as Linear.
    /// </summary>
    public enum FitTypeDal
    {
        Linear,
        Polynomial,
        None
    }
}
