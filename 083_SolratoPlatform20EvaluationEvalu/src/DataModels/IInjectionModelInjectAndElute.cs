/*
 * Extends IInjectionModel with read-only inject-and-elute settings, grouped as the analyte source,
 * wash and elution, and the deposition target. Times and volumes are nullable so they can be left
 * unset, while Repetitions always carries a count.
 */
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public interface IInjectionModelInjectAndElute : IInjectionModel
    {
        string AnalyteSolution { get; }
        ControlDataModelType AnalyteControlType { get; }
        string AnalytePlateIdentity { get; }
        string AnalytePosition { get; }
        short? ContactTime { get; }

        string WashSolution { get; }
        string EluentSolution { get; }
        short? IncubationTime { get; }

        string DepositionSolution { get; }
        int? DepositionVolume { get; }
        string TargetPlateIdentity { get; }
        string TargetPosition { get; }

        int Repetitions { get; }
    }
}
