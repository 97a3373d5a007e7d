/*
 * Supplies the curve filter with its source data. This covers the included curves, the cycles in
 * order, the run ids and their run numbers, and whether solvent-corrected curves exist. It also
 * gives the user-defined variable keys and types for a given injection type and index.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models
{
    public interface ICurveFilterDataProvider
    {
        IEnumerable<ICurveDataModel> IncludedCurves { get; }
        IEnumerable<CycleModel> OrderedCycles { get; }

        IEnumerable<UserDefinedVariableKeyAndType> UserDefinedVariableKeysAndTypesOfInjectionTypeAndIndex(InjectionTypeAndIndexModel injectionTypeAndIndex);
        IEnumerable<Guid> Runs { get; }
        Int32 RunNumber(Guid runId);
        bool HasSolventCorrectedCurves { get; }
    }
}
