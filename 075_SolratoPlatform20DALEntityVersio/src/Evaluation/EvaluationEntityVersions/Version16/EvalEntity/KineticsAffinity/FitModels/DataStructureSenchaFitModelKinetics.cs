/*
 * Holds the kinetics and affinity fit model vocabulary: fit messages, fit purpose, model kind, how
 * a parameter is fitted, what it maps to, its display format and which injection phase it applies
 * to, and the direction and status of the U value calculation.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.FitModels
{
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

    public enum FitPurposeDal
    {
        None,
        Affinity,
        Kinetics
    }

    public enum MapParameterTo
    {
        None,
        InjectionStartTime,
        InjectionStopTime,
        TimeOfFirstPointAfterInjectionStop,
        YMaxAfterInjectionStop,
        MolarConcentration,
        MW,
        Flow
    }

    public enum ModelTypeDal
    {
        Expression,
        DLL,
        ODE,
        RIODE
    }

    /// <summary>
    /// Only this enum in the file carries DataContract, with an empty XML namespace, so its three
    /// members are written by name; Fixed, as 0, is what an unset field holds.
    /// </summary>
    [DataContract(Namespace = "")]
    public enum ParameterFitDal
    {
        [EnumMember]
        Fixed,
        [EnumMember]
        FitLocal,
        [EnumMember]
        FitGlobal
    }

    public enum ParameterFormat
    {
        Unknown,
        Fitted,
        Time,
        Response,
        User,
        StdErr
    }

    public enum ParameterInjection
    {
        Always,
        OnlyAssociation,
        OnlyDissociation
    }

    public enum UValueDirectionDal
    {
        ka,
        kd,
        Rmax,
        kakd,
        kaRmax,
        kdRmax
    }

    /// <summary>
    /// NotCalculated is 0, so an unset status reads as not calculated.
    /// </summary>
    public enum UValueStatusDal
    {
        NotCalculated,
        CalculationFailed,
        CalculationSuccessful
    }
}
