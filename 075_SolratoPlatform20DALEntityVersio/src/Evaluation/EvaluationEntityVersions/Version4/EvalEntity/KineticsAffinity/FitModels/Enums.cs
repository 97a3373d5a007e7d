/*
 * Fixes the integer values of the fit-model enumerations: messages a fit can report, how a
 * parameter is fitted, the model kind, what a parameter maps to, the injection phase it applies
 * in, its format and the fit's purpose. Only ParameterFitDal is a data contract.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.FitModels
{
    /// <summary>
    /// None at 0 means no message. Values 7 to 9 all concern the three-concentration requirement:
    /// per fit, per Rmax and per cycle.
    /// </summary>
    public enum FitModelMessageDal
    {
        None = 0,
        InitialValueMissing = 1,
        CalculationError = 2,
        NoCurvesIncluded = 3,
        TooManyParameters = 4,
        TooManyCurves = 5,
        TooManyIterations = 6,
        ThreeConcentrationsRequired = 7,
        ThreeConcentrationsRequiredForEachRmax = 8,
        ThreeConcentrationsRequiredForEachCycle = 9,
    }

    /// <summary>
    /// These are not flags: FitLocal | FitGlobal is 3, which no member names, and this contract
    /// cannot serialize an unnamed value.
    /// </summary>
    [DataContract(Namespace = "")]
    public enum ParameterFitDal
    {
        [EnumMember] Fixed = 0,
        [EnumMember] FitLocal = 1,
        [EnumMember] FitGlobal = 2,
    }

    public enum ModelTypeDal
    {
        Expression = 0,
        DLL = 1,
        ODE = 2,
        RIODE = 3,
    }

    public enum MapParameterTo
    {
        None = 0,
        InjectionStartTime = 1,
        InjectionStopTime = 2,
        TimeOfFirstPointAfterInjectionStop = 3,
        YMaxAfterInjectionStop = 4,

        MolarConcentration = 5,
        MW = 6,
        Flow = 7,
    }

    public enum ParameterInjection
    {
        Always = 0,
        OnlyAssociation = 1,
        OnlyDissociation = 2,
    }

    public enum ParameterFormat
    {
        Unknown = 0,
        Fitted = 1,
        Time = 2,
        Response = 3,
        User = 4,
        StdErr = 5,
    }

    public enum FitPurposeDal
    {
        None = 0,
        Affinity = 1,
        Kinetics = 2,
    }
}
