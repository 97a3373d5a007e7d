/*
 * Holds the rows of a positioning table in one list. The one-channel and eight-channel subclasses
 * add nothing and only mark which layout the table uses.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels.Positioning
{
    /// <summary>
    /// View model for a run positioning list
    /// </summary>
    public class PlateTableRows1ChannelViewModel : PlateTableRowsViewModel
    {
        public PlateTableRows1ChannelViewModel()
        {

        }
    }

    public class PlateTableRows8ChannelsViewModel: PlateTableRowsViewModel
    {
        public PlateTableRows8ChannelsViewModel()
        {

        }
    }

    public abstract class PlateTableRowsViewModel
    {
        /// <summary>
        /// Filled by the table view model after construction.
        /// </summary>
        public List<PlateTableRowViewModel> Rows { get; } = new List<PlateTableRowViewModel>();

        protected PlateTableRowsViewModel()
        {

        }
    }

}
