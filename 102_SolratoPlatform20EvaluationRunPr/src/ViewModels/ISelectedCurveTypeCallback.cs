/*
 * A single parameterless notification method that implementers use to react when the selected
 * curve type changes.
 */
namespace Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels
{
    public interface ISelectedCurveTypeCallback
    {
        void SelectedCurveTypeChanged();
    }
}
