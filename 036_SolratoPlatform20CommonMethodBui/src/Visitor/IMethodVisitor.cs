/*
 * Declares an internal class with no members at all.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor
{
    class IMethodVisitor
    {
    }
}
