namespace Solrato.Platform20.Evaluation.MarkerDefinitionsEditor.ViewModels
{
    /// <summary>
    /// Notified only when Apply commits actual marker definition edits. Nothing is sent on cancel.
    /// </summary>
    public interface IMarkerDefinitionsEditorViewModelCallback
    {
        void MarkerDefinitionEditsCommitted();
    }
}
