/*
 * Extends IInjectionModel with solution, position and plate identity, control type and control
 * flags, molecular weight, contact time and a zero-concentration flag. It also adds flanking
 * solution, position and plate identity and a pre-analyte contact time. It shares no base with
 * IInjectionModelCommon except IInjectionModel, so code taking one cannot take the other.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public interface IInjectionModelAba : IInjectionModel
    {
        string Solution { get; }
        string Position { get; }
        string PlateIdentity { get; }
        ControlDataModelType ControlType { get; }
        Nullable<float> MolecularWeight { get; }
        Nullable<short> ContactTime { get; }
        bool IsConcentrationZeroInject { get; }
        string AbaFlankingSolution { get; }
        string AbaFlankingPosition { get; }
        string AbaFlankingPlateIdentity { get; }
        Nullable<short> AbaPreAnalyteContactTime { get; }
        bool IsPositiveControlInject { get; }
        bool IsNegativeControlInject { get; }
        bool IsPositiveOrNegativeControlInject { get; }
        bool IsBlankControlInject { get; }
        bool IsSampleInject { get; }
    }
}
