/*
 * Immutable bundle of the method, the assay step, the cycle template and the published-mode flag,
 * read by the cycle preamble and postamble generators. The constructor stores its arguments as
 * given, without null checks.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Control.MdlGeneration.Commands
{
    public class CycleGenerationParameters
    {
        public CycleGenerationParameters(Platform20.Common.MethodBuilderModel.Models.Method method, AssayStep assayStep, CycleTemplate cycleTemplate, bool isPublishedMode)
            {
            this.Method = method;
            this.AssayStep = assayStep;
            this.CycleTemplate = cycleTemplate;
            this.IsPublishedMode = isPublishedMode;
            }

        public Method Method { get; }

        public AssayStep AssayStep { get; }

        public CycleTemplate CycleTemplate { get; }

        public bool IsPublishedMode { get; }
    }
}
