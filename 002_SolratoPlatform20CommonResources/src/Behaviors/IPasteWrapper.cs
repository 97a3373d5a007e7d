using System.Windows;
using Solrato.Platform20.Common.UiServicesInfrastructure;

namespace Solrato.Platform20.Common.Resources.Behaviors
{
    /// <summary>
    /// Target areas use the WPF Int32Rect, unlike IPasteTarget, which uses a System.Drawing
    /// rectangle.
    /// </summary>
    [OptionallyPermissionSetAwareType]
    public interface IPasteWrapper
    {
        // close editor etc. and paste in processing-cancelable mode
        void PrePasteAction(PasteData pasteData, Int32Rect target);
        // close and end paste in processing-cancelable mode
        void PostPasteAction();
        bool IsInputInTemplateRowCell(Int32Rect targetArea);
        void AddNewRowAction(Int32Rect targetArea);
    }
}
