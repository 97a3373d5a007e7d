/*
 * Holds one minimum or maximum bulk value for a cycle, solution, channel, flow cell and run, along
 * with a list of OutsideRange records tied to it.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models
{
	internal class BulkLine
	{
		internal int Cycle { get; set; }

		internal string Solution { get; set; }

		internal double Value { get; set; }

		internal BulkLinePosition Position { get; set; }

		internal int Channel { get; set; }

		internal FlowCellType FlowCell { get; set; }

		internal Guid RunId { get; set; }

		internal List<OutsideRange> OutsideRange { get; set; }
	}
}
