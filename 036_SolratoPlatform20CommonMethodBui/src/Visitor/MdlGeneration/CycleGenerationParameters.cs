using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration
{
    /// <summary>
    /// The parameters to cycle generation.
    /// </summary>
    public class CycleGenerationParameters
    {
        #region Construction and Destruction

        public CycleGenerationParameters(Method method, AssayStep assayStep, CycleTemplate cycleTemplate, bool isPublishedMode)
        {
            Method = method;
            AssayStep = assayStep;
            CycleTemplate = cycleTemplate;
            IsPublishedMode = isPublishedMode;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// The current method, useful for some conditional code generation for the method header.
        /// </summary>
        public Method Method { get; }

        /// <summary>
        /// The current AssayStep, useful for conditional code generation in the CyclePreamble and CyclePostamble.
        /// </summary>
        public AssayStep AssayStep { get; }

        /// <summary>
        /// The cycle template, useful for cycle specific information.
        /// </summary>
        public CycleTemplate CycleTemplate { get; }

        /// <summary>
        /// Whether or not mdl file is to be published.
        /// </summary>
        public bool IsPublishedMode { get; }

        #endregion
    }
}
