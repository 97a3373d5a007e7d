using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public partial class CycleDataRow
    {
        /// <summary>
        /// Finds the command data whose command has the given UniqueId, also among child command
        /// data; null when there is none.
        /// </summary>
        public CommandCycleData TryFindCommandDataWithId(Guid commandId)
        {
            return FindCommandData(CommandCycleDataList, commandId);
        }

        private static CommandCycleData FindCommandData(IEnumerable<CommandCycleData> list, Guid commandId)
        {
            foreach (var data in list ?? new List<CommandCycleData>())
            {
                if (data.Command?.UniqueId == commandId)
                {
                    return data;
                }

                var child = FindCommandData(data.ChildCommandCycleDataList, commandId);
                if (child != null)
                {
                    return child;
                }
            }

            return null;
        }
    }
}
