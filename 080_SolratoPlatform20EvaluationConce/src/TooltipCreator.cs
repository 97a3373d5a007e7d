/*
 * Parameterless delegate that returns tooltip text each time it is invoked.
 */
namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public delegate string TooltipCreator();
}
