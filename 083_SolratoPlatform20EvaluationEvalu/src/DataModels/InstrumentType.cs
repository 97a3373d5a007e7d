/*
 * Lists instrument kinds, numbered by position from 0 to 10, with NotSupported at 6 in between the
 * named instruments.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
	public enum InstrumentType
	{
		Solrato8K,
		SolratoT100,
		SolratoT200,
		SolratoS200,
		Solrato8KPlus,
		Prototype,
		NotSupported,
		Solrato1K,
		Solrato1KPlus,
		Solrato1SPlus,
		Solrato2000Y
	};
}
