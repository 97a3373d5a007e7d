/*
 * Collects a command's MDL parameter names, replacing "$id" in each with the command's Id, and
 * returns them sorted so header and call code read one order.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Control.MdlGeneration.Commands
{
    public class MdlParameterList
    {
        private readonly string _id;
        private List<string> _parameters = new List<string>();

        public MdlParameterList(BaseCommand command)
        {
            _id = command.Id;
        }

        public int ParameterCount => _parameters.Count;

        public MdlParameterList Add(string parameter)
        {
            _parameters.Add(parameter.Replace("$id", _id));
            return this;
        }

        public List<string> AsOrdered()
        {
            // Sorts a copy, so the order of Add calls does not matter: adding "b" and then "a"
            // returns "a", "b".
            return _parameters.OrderBy(x => x).ToList();
        }
    }
}
