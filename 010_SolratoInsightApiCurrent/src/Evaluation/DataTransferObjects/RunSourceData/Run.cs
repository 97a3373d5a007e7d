/*
 * One run in RunData: its Guid id, its number and its RunInfo. The constructor starts
 * ConcentrationUnits empty so callers can add to it directly, though the setter still accepts
 * null.
 */
using System;
using System.Collections.Generic;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvalProperties;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.RunSourceData
{
    public class Run
    {
        public Run()
        {
            ConcentrationUnits = new List<RunConcentrationUnit>();
        }
        public Guid RunId { get; set; }
        public int RunNumber { get; set; }
        public RunInfo RunInfo{ get; set; }
        public List<RunConcentrationUnit> ConcentrationUnits { get; set; }
    }
}
