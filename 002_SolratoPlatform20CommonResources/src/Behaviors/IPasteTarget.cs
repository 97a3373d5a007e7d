/*
 * Receives pasted string data at an x, y position and reports the area currently selected.
 */
using System.Drawing;

using Solrato.Platform20.Common.UiServicesInfrastructure;

namespace Solrato.Platform20.Common.Resources.Behaviors
{
    [PermissionSetAwareType]
    public interface IPasteTarget
    {
        void Paste(string data, int x, int y);
        Rectangle SelectedArea();
    }
}
