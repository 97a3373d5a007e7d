/*
 * A shared do-nothing IMdlGenerator that returns an empty string for every method, in either mode.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Control.MdlGeneration
{
    public sealed class NullMdlGenerator : IMdlGenerator
    {
        public static NullMdlGenerator Instance { get; } = new NullMdlGenerator();
        private NullMdlGenerator() { }

        public string GenerateMdl(Method method, bool isPublishedMode)
        {
            return "";
        }
    }
}
