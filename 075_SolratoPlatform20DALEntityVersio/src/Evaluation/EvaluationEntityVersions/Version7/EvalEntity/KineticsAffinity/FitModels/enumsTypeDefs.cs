using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.FitModels
{
    /// <summary>
    /// None is 0 and means no message. The three concentration-count messages (7 to 9) must stay in
    /// this order.
    /// </summary>
    public enum FitModelMessageDal
    {
        None,

        InitialValueMissing,

        CalculationError,

        NoCurvesIncluded,

        TooManyParameters,

        TooManyCurves,

        TooManyIterations,

        ThreeConcentrationsRequired,

        ThreeConcentrationsRequiredForEachRmax,

        ThreeConcentrationsRequiredForEachCycle
    }

    /// <summary>
    /// None is 0; Affinity 1 and Kinetics 2 reverse the order used in KineticsAffinityPurposeDal.
    /// </summary>
    public enum FitPurposeDal
    {
        None,

        Affinity,

        Kinetics
    }

    /// <summary>
    /// Map parameter to
    /// </summary>
    public enum MapParameterTo
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// injection start time 
        /// </summary>
        InjectionStartTime,

        /// <summary>
        /// injection stop time 
        /// </summary>
        InjectionStopTime,

        /// <summary>
        /// time of first point after injection stop
        /// </summary>
        TimeOfFirstPointAfterInjectionStop,

        /// <summary>
        /// This member has no summary, unlike its neighbours. It keeps value 4 between
        /// TimeOfFirstPointAfterInjectionStop and MolarConcentration.
        /// </summary>
        YMaxAfterInjectionStop,

        /// <summary>
        /// Molar concentration (conc divided by mw)
        /// </summary>
        MolarConcentration,

        /// <summary>
        /// Molecular weight from fit model
        /// </summary>
        MW,

        /// <summary>
        /// flow value
        /// </summary>
        Flow
    }

    /// <summary>
    /// Model type enum
    /// </summary>
    public enum ModelTypeDal
    {
        /// <summary>
        /// Expression is 0 and so is the default model type.
        /// </summary>
        Expression,

        DLL,

        ODE,

        RIODE
    }

    /// <summary>
    /// Parameter fit enum
    /// </summary>
    [DataContract(Namespace = "")]
    public enum ParameterFitDal
    {
        ///<summary>
        /// Fixed
        ///</summary>
        [EnumMember]
        Fixed,

        /// <summary>
        /// FitLocal
        /// </summary>
        [EnumMember]
        FitLocal,

        ///<summary>
        /// FitGlobal
        ///</summary>
        [EnumMember]
        FitGlobal
    }

    /// <summary>
    /// Unknown is 0, so an unset format reads as Unknown.
    /// </summary>
    public enum ParameterFormat
    {
        Unknown,

        Fitted,

        Time,

        Response,

        User,

        StdErr
    }

    /// <summary>
    /// Always is 0 and so is the default.
    /// </summary>
    public enum ParameterInjection
    {
        Always,

        OnlyAssociation,

        OnlyDissociation
    }
}
