using System.Collections.Generic;

namespace Solrato.Platform20.Control.MdlGeneration.Commands
{
    /// <summary>List wrapper for mdl parameter value generation
    /// It is mainly there to abstract away ids in the parameter instead
    /// of having to do it all over the place. Same function as
    /// MdlParameterList</summary>
    public class MdlParametersValues
    {
        private readonly string _id; // Wrapper for replacing id in the headers.
        /// <summary>
        /// The indexer does not replace "$id", unlike GetValue, so it needs the already resolved
        /// name.
        /// </summary>
        public object this[string header]
        {
            get { return _values[header]; }
        }
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public MdlParametersValues(string idReplacement)
        {
            _id = idReplacement;
        }

        /// <summary>
        /// With a null id parameter names are used unchanged.
        /// </summary>
        private bool HasIdExchange
        {
            get { return _id != null; }
        }

        public bool HasValueForParameter(string parameter)
        {
            return _values.ContainsKey(ReplaceId(parameter));
        }

        public void Add(string parameter, object value)
        {
            // Adding the same parameter twice throws, because the dictionary key already exists;
            // ChangeValue overwrites instead.
            _values.Add(ReplaceId(parameter), value);
        }

        public void ChangeValue(string parameter, object value)
        {
            _values[ReplaceId(parameter)] = value;
        }

        public object GetValue(string parameter)
        {
            return _values[ReplaceId(parameter)];
        }

        public IEnumerable<KeyValuePair<string, object>> ParameterValues
        {
            get { return _values; }
        }

        private string ReplaceId(string parameter)
        {
            return HasIdExchange ? parameter.Replace("$id", _id) : parameter;
        }
    }
}
