/*
 * Extends IInjectionModel with the members of IInjectionModelAba except position, plate identity,
 * the flanking members and the pre-analyte contact time. Because neither interface inherits the
 * other, code written against one does not accept the other.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public interface IInjectionModelCommon : IInjectionModel
    {
        string Solution { get; }
        ControlDataModelType ControlType { get; }
        Nullable<float> MolecularWeight { get; }
        Nullable<short> ContactTime { get; }
        bool IsConcentrationZeroInject { get; }
        bool IsPositiveControlInject { get; }
        bool IsNegativeControlInject { get; }
        bool IsPositiveOrNegativeControlInject { get; }
        bool IsBlankControlInject { get; }
        bool IsSampleInject { get; }
    }
}
