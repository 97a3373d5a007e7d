/*
 * Summarizes one run: its name, id, path and number, creator and identity, start and end times,
 * cycle count, data collection rate, running buffer, instrument, chip and flow cells, run method
 * and regulated procedure name. Creation and start and end times are held as strings, not date
 * types.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvalProperties
{
	public class RunInfo
	{
		public string Name { get; set; }
		public Guid RunId { get; set; }
		public string Path { get; set; }
		public int RunNumber { get; set; }
		public string CreatedBy { get; set; }
		public string CreatedOn { get; set; }
		public string IdentityName { get; set; }
		public string StartTime { get; set; }
		public string EndTime { get; set; }
		public int CyclesCount { get; set; }
		/// <summary>
		/// Nullable, so a run may carry no collection rate at all.
		/// </summary>
		public float? DataCollectionRate { get; set; }
		public bool IsIntegerDataCollectionRate { get; set; }
		public string RunningBuffer { get; set; }
		public string InstrumentType { get; set; }
		public string InstrumentId { get; set; }
		public ChipInfo ChipInfo { get; set; }
		public List<ChipFlowCell> ChipFlowCells { get; set; }
		public RunMethodInfo RunMethodInfo { get; set; }
		public string RegulatedProcedureName { get; set; }
	}
}
