/*
 * Lists the injection interface families a model may belong to, plus None.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public enum InjectionInterfaceType
    {
        None,
        Base,
        Common,
        Aba,
        Dual,
        InjectAndElute,
        Poly,
    }
}
