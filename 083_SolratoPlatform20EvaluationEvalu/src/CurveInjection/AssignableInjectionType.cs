namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection
{
    /// <summary>
    /// Type of Assignable injections used in a cycle.
    /// </summary>
    public enum AssignableInjectionType
    {
        /// <summary>
        /// VariableInjection is 0, so it is the default value; the other members follow in order.
        /// </summary>
        VariableInjection = 0,
        ResponseInjection,
        PrimaryAntibodyInjection,
        SecondaryAntibodyInjection,
        AntigenInjection,
    }
}
