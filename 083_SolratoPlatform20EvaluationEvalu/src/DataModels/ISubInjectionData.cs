/*
 * Read-only view of one sub-injection: what was injected, from which plate and position, and at
 * which concentration and molecular weight. It also carries flags that class it as a control,
 * zero-concentration or empty inject.
 */
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public interface ISubInjectionData
    {
        InjectionDataModelType InjectionType { get; }
        string Solution { get; }
        string Position { get; }
        string PlateIdentity { get; }
        ControlDataModelType ControlType { get; }

        /// <summary>
        /// The active concentration of the injection
        /// </summary>
        float? Concentration { get; }

        float? MolecularWeight { get; }

        short? ContactTime { get; }

        int? DepositionVolume { get; }
        bool IsPositiveControlInject { get; }
        bool IsNegativeControlInject { get; }
        /// <summary>
        /// Combines the positive and negative control flags above so callers need only one check.
        /// </summary>
        bool IsPositiveOrNegativeControlInject { get; }
        bool IsBlankControlInject { get; }
        bool IsConcentrationZeroInject { get; }

        bool IsEmpty { get; }
    }
}
