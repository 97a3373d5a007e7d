/*
 * Enums for fit models: the model type, the injection phase in which a parameter applies, the
 * format of a parameter, and the measured quantity it is mapped to.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.FitModels
{
    public enum ModelTypeDal
    {
        Expression,
        DLL,
        ODE,
        RIODE
    }

    public enum ParameterInjection
    {
        Always,
        OnlyAssociation,
        OnlyDissociation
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

    public enum MapParameterTo
    {
        /// <summary>
        /// None is value 0, so a parameter whose mapping was never set is not mapped to any
        /// quantity.
        /// </summary>
        None,
        InjectionStartTime,
        InjectionStopTime,
        TimeOfFirstPointAfterInjectionStop,
        YMaxAfterInjectionStop,
        MolarConcentration,
        MW,
        Flow
    }
}
