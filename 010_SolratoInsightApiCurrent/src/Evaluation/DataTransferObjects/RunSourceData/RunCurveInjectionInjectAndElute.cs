/*
 * Inject-and-elute injection data: the analyte solution, control type and plate, then the wash,
 * eluent, incubation and deposition details with a target plate.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.RunSourceData
{
    public class RunCurveInjectionInjectAndElute
    {
        public string AnalyteSolution { get; set; }
        public EnumData AnalyteControlType { get; set; }
        public Plate AnalytePlate { get; set; }
        public short? ContactTime { get; set; }
        public string WashSolution { get; set; }
        public string EluentSolution { get; set; }
        public short? IncubationTime { get; set; }
        public string DepositionSolution { get; set; }
        public int? DepositionVolume { get; set; }
        public Plate TargetPlate { get; set; }
        /// <summary>
        /// Repetitions is a plain int, so it reads 0 when not set, unlike the nullable
        /// DepositionVolume and times.
        /// </summary>
        public int Repetitions { get; set; }

    }
}
