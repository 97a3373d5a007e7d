using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.Immobilization.ViewModels
{
    /// <summary>
    /// ViewModel for a flowPathSelection element.
    /// </summary>
    public class FlowPathSelectionImmobilizationViewModel : PropertyChangedNotifier
    {
        /// <summary>
        /// Gets the flow path value.
        /// </summary>
        public FlowPathValue FlowPathValue { get; }

        /// <summary>
        /// Gets whether AimFor is supported
        /// </summary>
        public bool IsAimForSupported { get; }

        /// <summary>
        /// Gets the display path name.
        /// </summary>
        public string DisplayName { get; }

        /// <summary>
        /// Gets whether the path is enabled.
        /// </summary>
        public bool IsEnabled { get;  }

        /// <summary>
        /// Gets the object index.
        /// </summary>
        public int ObjectIndex { get; }

        /// <summary>
        /// Gets the tool tip string to explain why a path is disabled.
        /// </summary>
        public string ToolTip { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowPathSelectionImmobilizationViewModel"/> class.
        /// </summary>
        /// <param name="flowPathValue">The flow path value.</param>
        /// <param name="isAimForSupported">if set to <c>true</c> [is aim for supported].</param>
        /// <param name="displayName">Display name of the path.</param>
        /// <param name="isEnabled">If this element is enabled for editing.</param>
        /// <param name="objectIndex">The object index.</param>
        /// <param name="toolTip">The tool tip explaining why the path is disabled.</param>
        public FlowPathSelectionImmobilizationViewModel(FlowPathValue flowPathValue, bool isAimForSupported, string displayName, bool isEnabled, int objectIndex, string toolTip)
        {
            // All values are fixed at construction; the view model raises no change notifications
            // for them.
            FlowPathValue = flowPathValue;
            IsAimForSupported = isAimForSupported;
            DisplayName = displayName;
            IsEnabled = isEnabled;
            ObjectIndex = objectIndex;
            // The tool tip explains why the path is disabled, so it matters only when isEnabled is
            // false.
            ToolTip = toolTip;
        }
    }
}
