/*
 * Enums that describe a fit model: its model type, in which injection phase a parameter applies,
 * the format of a parameter, and which measured quantity a parameter is mapped to.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.FitModels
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
        /// None is value 0, the value of an unset field, and means the parameter is not mapped to
        /// any quantity.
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
