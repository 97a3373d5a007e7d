using System;
using System.Linq;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public partial class CycleTemplate
    {
        /// <summary>
        /// Finds the command with the given UniqueId among the template's commands and their
        /// child commands; returns it with the top-level command holding it (itself when it is
        /// top-level), or two nulls.
        /// </summary>
        public (BaseCommand command, BaseCommand parentCommand) TryFindCommandWithId(Guid id)
        {
            foreach (var parent in CommandList)
            {
                var found = parent.UniqueId == id ? parent : parent.ChildCommands?.FirstOrDefault(c => c.UniqueId == id);
                if (found != null)
                {
                    return (found, parent);
                }
            }

            return (null, null);
        }
    }
}
