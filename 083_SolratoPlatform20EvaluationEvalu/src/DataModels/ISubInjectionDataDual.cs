/*
 * Holds the data of one sub-injection within a dual injection. It gives the solution, position and
 * plate identity, the control type and its flags, and a zero-concentration flag, plus nullable
 * concentration, molecular weight and contact time.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public interface ISubInjectionDataDual
    {
        string Solution { get; }
        string Position { get; }
        string PlateIdentity { get; }
        ControlDataModelType ControlType { get; }
        float? Concentration { get; }
        float? MolecularWeight { get; }
        short? ContactTime { get; }
        bool IsPositiveControlInject { get; }
        bool IsNegativeControlInject { get; }
        bool IsPositiveOrNegativeControlInject { get; }
        bool IsBlankControlInject { get; }
        bool IsConcentrationZeroInject { get; }
    }
}
