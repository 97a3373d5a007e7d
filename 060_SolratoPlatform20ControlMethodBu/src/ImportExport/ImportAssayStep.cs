/*
 * Adapts an assay step for import code. It exposes the step's name, recurrence, channel
 * selections, cycle count and a flattened list of template commands. It also adds and removes
 * cycles, keeping the parameter model updater in step with the step's cycle collection.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.MethodBuilderModel.ImportExport
{
    /// <summary>
    /// Wraps an <see cref="AssayStep"/> to expose import related functionality to assay step manipulation.
    /// </summary>
    public sealed class ImportAssayStep : IImportAssayStep
    {
        /// <summary>
        /// Both dependencies are required; a null argument throws ArgumentNullException.
        /// </summary>
        public ImportAssayStep(AssayStep assayStep, IParameterModelUpdater parameterModelUpdater)
        {
            AssayStep = assayStep ?? throw new ArgumentNullException(nameof(assayStep));
            ParameterModelUpdater = parameterModelUpdater ?? throw new ArgumentNullException(nameof(parameterModelUpdater));
        }

        private AssayStep AssayStep { get; }
        private IParameterModelUpdater ParameterModelUpdater { get; }

        public string Name => AssayStep.Name;
        public RecurrenceType RecurrenceType => AssayStep.RecurrenceType;
        /// <summary>
        /// The count is taken by enumerating the cycle run collection on each access.
        /// </summary>
        public int NumberOfCycles => AssayStep.CycleRunCollection.Count();
        public IReadOnlyCollection<ChannelSelection> ChannelSelections => AssayStep.ChannelSelections;

        /// <remarks>
        /// All commands in the template are returned regardless of whether or not they are used, e.g. detection commands.
        /// </remarks>
        public IEnumerable<BaseCommand> TemplateCommandList
        {
            get
            {
                var commands = new List<BaseCommand>();
                foreach (var template in AssayStep.CycleTemplate.CommandList)
                {
                    // Each template command comes after its used child commands, so a template A
                    // with children a1 and a2 yields a1, a2, A.
                    commands.AddRange(template.GetUsedChildCommands());
                    commands.Add(template);
                }

                return commands;
            }
        }

        public CycleInstance AddCycle()
        {
            var cycle = AssayStep.AddCycleDataRow();
            // The cycle row is created first because the updater is keyed by the step's transient
            // id and the new cycle's instance id.
            ParameterModelUpdater.AddCycle(AssayStep.TransientUniqueId, cycle.InstanceId);
            return cycle;
        }

        public void RemoveCycle(CycleInstance cycle)
        {
            AssayStep.CycleRunCollection.RemoveCycleInstance(cycle);
            // Removal follows the same order as AddCycle: the step's collection first, then the
            // parameter model.
            ParameterModelUpdater.RemoveCycle(AssayStep.TransientUniqueId, cycle.InstanceId);
        }
    }
}
