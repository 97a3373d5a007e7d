/*
 * Field a SearchRequestParameter term is matched against, from Name (0) through
 * CustomVariableValue (7).
 */
namespace Solrato.Insight.Api.Current.Assay
{
    public enum ParameterType
    {
        Name,
        Description,
        Ligand,
        Solution,
        PublishedProcedure,
        Guid,
        CustomVariableName,
        CustomVariableValue,
    }
}
