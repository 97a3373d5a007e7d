/*
 * Gives fixed integer values to the enumerations that describe fit-model settings: how each
 * parameter is fitted, which kind of model is used, what a parameter maps to, the injection phase
 * it applies in, its display format and the fit's purpose.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.FitModels
{
    /// <summary>
    /// Under this data contract each member is written by its name, so renaming one changes the
    /// serialized text. A member without EnumMember cannot be serialized at all.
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

    /// <summary>
    /// A blank line sets values 5 to 7 apart from the time and response mappings 1 to 4. None at 0
    /// is the default.
    /// </summary>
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
