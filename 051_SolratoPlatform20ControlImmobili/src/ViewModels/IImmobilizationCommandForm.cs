using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels;
using System;
using System.ComponentModel;

namespace Solrato.Platform20.Control.Immobilization.ViewModels
{
    /// <summary>
    /// Editing form for one immobilization command. Validation errors are reported through
    /// INotifyDataErrorInfo, and the owner must dispose it when the command is removed.
    /// </summary>
    public interface IImmobilizationCommandForm : INotifyDataErrorInfo, IDisposable
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is custom method.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is custom method; otherwise, <c>false</c>.
        /// </value>
        bool IsCustomMethod { get; set; }

        /// <summary>
        /// Gets the type of the command.
        /// </summary>
        CommandType CommandType { get; }

        /// <summary>
        /// Gets the base command model.
        /// </summary>
        BaseCommand BaseCommandModel { get; }

        /// <summary>
        /// Gets the model.
        /// </summary>
        BaseImmobilizationCommand Model { get; }

        /// <summary>
        /// Gets the flow path view model.
        /// </summary>
        FlowPathCommandViewModel FlowPathViewModel { get; }

        /// <summary>
        /// Refreshes the flow path.
        /// </summary>
        /// <param name="flowPathProvider">The flow path provider.</param>
        /// <param name="triggerCallback">if set to <c>true</c> [trigger callback].</param>
        void RefreshFlowPath(FlowPathProvider flowPathProvider, bool triggerCallback);

        /// <summary>
        /// Refreshes the color.
        /// </summary>
        void RefreshColor();
    }
}
