/*
 * Enumerations for blank definition searching: search dimension, search scope, and the flag set of
 * blank definition types.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding
{
    public enum BlankDefinitionSearchDimension
    {
        WithinChannel,
        WithinCycle
    }

    public enum BlankDefinitionSearchScope
    {
        Preceding,
        Following,
        Nearest,
        AverageOfNearest
    }

    /// <summary>
    /// Flag values 1, 2 and 4 let types combine; for example, BlankControl |
    /// SampleWithZeroConcentration is 6.
    /// </summary>
    [Flags]
    public enum BlankDefinitionTypes
    {
        None = 0,
        NegativeControl = 1,
        BlankControl = 2,
        SampleWithZeroConcentration = 4
    }
}
