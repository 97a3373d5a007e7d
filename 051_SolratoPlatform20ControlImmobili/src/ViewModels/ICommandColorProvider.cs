using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.Common.Components.Microplate;

namespace Solrato.Platform20.Control.Immobilization.ViewModels
{
    /// <summary>
    /// Maps a command to the well color used to draw it, so commands look the same across views.
    /// </summary>
    public interface ICommandColorProvider
    {
        /// <summary>
        /// Gets the well color.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>A <see cref="WellColor"/></returns>
        WellColor GetColor(BaseCommand command);
    }
}
