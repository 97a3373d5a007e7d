/*
 * Collects a command's MDL parameter names, replacing the $id placeholder with the command id as
 * each name is added.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration
{
    public class MdlParameterList
    {
        public MdlParameterList(BaseCommand command)
        {
            _id = command.Id;
        }

        private readonly string _id;

        private List<string> _parameters = new List<string>();

        public int ParameterCount
        {
            get { return _parameters.Count; }
        }

        public MdlParameterList Add(string parameter)
        {
            _parameters.Add(parameter.Replace("$id", _id));
            return this;
        }

        public List<string> AsOrdered()
        {
            // Returns a new list sorted with the default string comparer on each call; this
            // ordering keeps PARAM names and call values aligned.
            return _parameters.OrderBy(x => x).ToList();
        }
    }
}
