namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    using System;
    using Platform20.Common.MethodBuilderModel.Models.Commands;

    /// <summary>
    /// Data access to editable parameters, plus some editing helpers.
    /// </summary>
    public interface IParameterModelUpdater
    {
        /// <summary>
        /// Assay step and command represent a place, where we can add variables - loop objects
        /// </summary>
        /// <param name="assayStep">AssayStep instance.</param>
        /// <param name="cycleId">The Cycle ID</param>
        void AddCycle(Guid assayStep, int cycleId);

        /// <summary>
        /// The add custom variable.
        /// </summary>
        /// <param name="assayStep">The assay step.</param>
        /// <param name="command">The command.</param>
        /// <param name="variableName">The variable name.</param>
        /// <param name="type">The type.</param>
        /// <returns>The ID of the added custom variable.</returns>
        int AddCustomVariable(Guid assayStep, Guid command, string variableName, VariableValueType type);

        /// <summary>
        /// Assay step and command represent a place, where we can add variables - cycling
        /// and custom variables. This will create a loop for an inject.
        /// </summary>
        /// <param name="assayStep">AssayStep instance.</param>
        /// <param name="command">command.</param>
        /// <param name="id">The ID of the variable.</param>
        void AddCustomVariable(Guid assayStep, Guid command, int id);

        /// <summary>
        /// Add an inject command to a model.
        /// </summary>
        /// <param name="assayStep">Assay step instance.</param>
        /// <param name="command">command.</param>
        void AddCommand(Guid assayStep, Guid command);

        /// <summary>
        /// This will add an assay step.
        /// </summary>
        /// <param name="assayStep">AssayStep instance.</param>
        void AddAssayStep(Guid assayStep);

        /// <summary>
        /// Cycle is identified by ID for simplicity
        /// </summary>
        /// <param name="assayStep">AssayStep instance.</param>
        /// <param name="cycleId">The Cycle ID</param>
        void RemoveCycle(Guid assayStep, int cycleId);

        /// <summary>
        /// This will remove a custom variable.
        /// </summary>
        /// <param name="assayStep">AssayStep instance.</param>
        /// <param name="command">command.</param>
        /// <param name="id">Custom variable ID.</param>
        /// <param name="name">Custom variable name.</param>
        void RemoveCustomVariable(Guid assayStep, Guid command, int id, string name);

        /// <summary>
        /// This will remove an inject.
        /// </summary>
        /// <param name="assayStep">AssayStep instance.</param>
        /// <param name="command">command.</param>
        void RemoveCommand(Guid assayStep, Guid command);

        /// <summary>
        /// This will remove the assay step.
        /// </summary>
        /// <param name="assayStep">AssayStep instance.</param>
        void RemoveAssayStep(Guid assayStep);

        /// <summary>
        /// Refresh the parameter model.
        /// </summary>
        void Refresh();
    }
}
