/*
 * A command of type EjectTray that produces no position rows, so it adds nothing to a position
 * table.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Commands
{
    public class EjectTrayCommand : BaseCommand
    {
        #region Constructors

        public EjectTrayCommand(string name, int nameIdentifier)
            : base(CommandType.EjectTray, name, nameIdentifier)
        {
        }
        #endregion Constructors

        #region ICommand Members
        /// <summary>
        /// Returns a new empty list on each call and ignores channelSelections, so callers can add
        /// to the result freely.
        /// </summary>
        public override List<ICommandPositionRow> BuildPositionRowList(IList<ChannelSelection> channelSelections)
        {
            // NO Position Row should be added
            return new List<ICommandPositionRow>();
        }

        #endregion
    }
}
