/*
 * Lists the ways blanks can be subtracted, from none to manually selected blanks.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.BlankSubtraction
{
    public enum BlankSubtractionMode
    {
        NoSubtraction,
        SubtractSameSolutionBlanks,
        SubtractBlanksInSearchScope,
        SubtractManualSelectedBlanks
    }
}
