/*
 * Contract for turning a whole Method into MDL text, with a published-mode flag.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Control.MdlGeneration
{
    public interface IMdlGenerator
    {
        string GenerateMdl(Method method, bool isPublishedMode);
    }
}
