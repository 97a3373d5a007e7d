using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.FitModels
{
    /// <summary>
    /// None = 0 means that there is no fit message. Canceled = 10 comes last.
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
        ThreeConcentrationsRequiredForEachCycle,
        Canceled
    }

    /// <summary>
    /// None = 0, Affinity = 1, Kinetics = 2. These positions differ from those in
    /// KineticsAffinityPurposeDal.
    /// </summary>
    public enum FitPurposeDal
    {
        None,
        Affinity,
        Kinetics
    }

    /// <summary>
    /// None = 0 means that the parameter is not mapped to a value.
    /// </summary>
    public enum MapParameterTo
    {
        None,
        InjectionStartTime,
        InjectionStopTime,
        TimeOfFirstPointAfterInjectionStop,
        YMaxAfterInjectionStop,
        MolarConcentration,
        MW,
        Flow,
    }

    /// <summary>
    /// Format of parameters supplied in the file
    /// The values are used in the model file to indicate parameter format
    /// </summary>
    public enum ModelTypeDal
    {
        /// <summary>
        /// Expression = 0, DLL = 1, ODE = 2, RIODE = 3.
        /// </summary>
        Expression,
        DLL,
        ODE,
        RIODE
    }

    /// <summary>
    /// Defines if a parameter is fixed or if it needs to be fitted.
    /// Note: These Settings need be equal to the settings in ModelDLL
    /// </summary>
    /// <remarks>!! IMPORTANT !!
    /// DO NOT change the order of these settings due to backwards compatibility issues!</remarks>
    [DataContract(Namespace = "")]
    public enum ParameterFitDal
    {
        ///<summary>Locally fitted parameter</summary>
        ///<remarks>!! DO NOT reorder these settings due to backwards compatibility issues!</remarks>
        [EnumMember]
        FitLocal = 1,
        ///<summary>Globally fitted parameter</summary>
        ///<remarks>!! DO NOT reorder these settings due to backwards compatibility issues!</remarks>
        [EnumMember]
        FitGlobal = 2,
        ///<summary>Constant parameter</summary>
        ///<remarks>!! DO NOT reorder these settings due to backwards compatibility issues!</remarks>
        [EnumMember]
        Fixed = 0,
    }

    /// <summary>
    /// Format of parameters supplied in the file
    /// The values are used in the model file to indicate parameter format
    /// </summary>
    public enum ParameterFormat
    {
        /// <summary>
        /// Unknown = 0 is what an unset format reads as.
        /// </summary>
        Unknown,
        Fitted,
        Time,
        Response,
        User,
        StdErr
    }

    /// <summary>
    /// Flag to indicate when a certain functions during the injection
    /// </summary>
    public enum ParameterInjection
    {
        /// <summary>
        /// Always = 0 is the default.
        /// </summary>
        Always,
        OnlyAssociation,
        OnlyDissociation
    }

    /// <summary>
    /// Direction in which the U value should be calculated
    /// The functions that calculate the U_value all have a certain direction 
    /// in which they indicate the uniqueness of certain parameters
    /// </summary>
    public enum UValueDirectionDal
    {
        /// <summary>
        /// Along ka axis
        /// </summary>
        ka,

        /// <summary>
        /// Along kd axis
        /// </summary>
        kd,

        /// <summary>
        /// Along Rmax axis
        /// </summary>
        Rmax,

        /// <summary>
        /// Along ka and kd axes
        /// </summary>
        kakd,

        /// <summary>
        /// Along ka and Rmax axes
        /// </summary>
        kaRmax,

        /// <summary>
        /// Along kd and Rmax axes
        /// </summary>
        kdRmax
    }

    /// <summary>
    /// Possible Status of a calculated U-Value for a specific direction
    /// </summary>
    public enum UValueStatusDal
    {
        /// <summary>
        /// NotCalculated = 0 is the default for a U-value that was never computed.
        /// </summary>
        NotCalculated,
        CalculationFailed,
        CalculationSuccessful
    }
}
