using System.Windows;

namespace Solrato.Platform20.Common.Resources.Dynamic
{
    /// <summary>
    /// Resource management for binding.
    /// </summary>
    public interface IDynamicResources
    {
        /// <summary>
        /// Add resource dictionary to binding resource context.
        /// </summary>
        void Add(ResourceDictionary resourceDictionary);

        /// <summary>
        /// Create new child binding resource context which inherits from current
        /// context.
        /// </summary>
        IDynamicResources CreateChildContext();

        /// <summary>
        /// Clear children and context.
        /// </summary>
        void Clear();
    }
}
