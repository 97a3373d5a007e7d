/*
 * Holds a parameter template whose "$id" placeholder is filled in by GenerateParameter; when
 * ReplaceDefinition is set, AprogBuilder uses it in place of the builder's id.
 */
namespace Solrato.Platform20.Control.MdlGeneration.Commands
{
    public struct MdlParameter
    {
        private readonly string _definition;

        public MdlParameter(string definition)
        {
            _definition = definition;
            ReplaceDefinition = default;
        }

        public MdlParameter(string definition, string replaceDefinition)
        {
            _definition = definition;
            ReplaceDefinition = replaceDefinition;
        }

        public string ReplaceDefinition { get; }

        /// <summary>
        /// Replaces every occurrence, so "%flow$id%" with "3" gives "%flow3%".
        /// </summary>
        public string GenerateParameter(string id)
        {
            return _definition.Replace("$id", id);
        }
    }
}
