/*
 * Tells whether a BulkLine value is the minimum or the maximum line.
 */
namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models
{
	internal enum BulkLinePosition
	{
		Min, Max
	}
}
