/*
 * Enums for kinetics and affinity fit models: fit status messages, fit purpose, what a model
 * parameter maps to, model kind, how a parameter is fitted, its display format and which injection
 * phase it applies to.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.FitModels
{
    /// <summary>
    /// None is 0. The three-concentration members differ only in what the three concentrations are
    /// counted for.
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
    /// This is the only data contract in the file. Its namespace is empty, so
    /// DataContractSerializer writes members by name with no namespace, and renaming one changes
    /// its serialized form.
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
}
