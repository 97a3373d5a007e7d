/*
 * Field a SearchParameter applies to; None is the default value, being the first member.
 */
namespace Solrato.Platform20.Common.AssayManagement.Business.AssayManager
{
    public enum SearchParameterType
    {
        None,
        ServiceMode,
        Name,
        Description,
        Ligand,
        Solution,
        PublishedProcedure,
        Guid,
        CustomVariableName,
        CustomVariableValue
    }
}
