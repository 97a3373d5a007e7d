/*
 * The two kinds of variable value: Text is 0 and Numeric is 1.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Commands
{
    public enum VariableValueType
    {
        Text,
        Numeric
    }
}
