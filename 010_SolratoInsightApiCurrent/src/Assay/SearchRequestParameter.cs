/*
 * One search term, the field it applies to, and whether it is combined with OR.
 */
namespace Solrato.Insight.Api.Current.Assay
{
    public sealed class SearchRequestParameter
    {
        public string SearchTerm { get; set; }
        public bool UseOr { get; set; }
        public ParameterType ParameterType { get; set; }
        /// <summary>
        /// There is no parameterless constructor, so every instance needs all three values; the
        /// argument named value becomes SearchTerm.
        /// </summary>
        public SearchRequestParameter(bool useOr, string value, ParameterType parameterType)
        {
            UseOr = useOr;
            SearchTerm = value;
            ParameterType = parameterType;
        }
    }
}
