/*
 * Parameterless void delegate, so a handler receives no details about which label was selected.
 */
namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public delegate void DataLabelSelectedCallback();
}
