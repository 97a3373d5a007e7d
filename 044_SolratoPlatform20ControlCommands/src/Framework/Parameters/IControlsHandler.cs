namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    using Platform20.Common.MethodBuilderModel.Models;

    /// <summary>
    /// The controls for parameters.
    /// </summary>
    public interface IControlsHandler
    {
        /// <summary>
        /// Changes the control.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="injectionControlType">Type of the injection control.</param>
        void ChangeControl(string name, MethodRunInjectionControlType injectionControlType);

        /// <summary>
        /// Gets the control type for the given name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>Control type.</returns>
        MethodRunInjectionControlType ControlTypeFor(string name);

        /// <summary>
        /// Determines whether this instance [is GXP published mode].
        /// </summary>
        /// <returns>Flag indication whether system is in GxP published mode.</returns>
        bool IsGxpPublishedMode();

        /// <summary>
        /// Refreshes the controls.
        /// </summary>
        void RefreshControls();

        /// <summary>
        /// Determines whether the solution is in locked step.
        /// </summary>
        /// <param name="value">Solution name string.</param>
        /// <returns>Boolean value.</returns>
        bool IsSolutionInLockedStep(string value);
    }
}
