/*
 * Holds the pipeline stages that publish the connected instrument's type, options and reagent rack
 * name, and combines type and options into one cached descriptor. Options come from any number of
 * assignable stages that CreateOptionOutput adds, gathered by a collecting stage. Type and options
 * pass through a suspender driven by ConnectionUnderwaySuspension. That stage starts Suspended, so
 * downstream stages see no change until Resume is called, and Suspend holds them again during a
 * new connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Viking.Pipeline;

namespace Solrato.Platform20.Control.InstrumentManagement
{
    public sealed class InstrumentPipelineOutputs
    {
        public InstrumentPipelineOutputs()
        {
            ConnectionUnderwaySuspension = AssignablePipelineStage.Create("Instrument connection underway", PipelineSuspensionState.Suspended);
            ConnectedInstrumentType = AssignablePipelineStage.Create<string>("Connected instrument type", "");
            // The equality check always reports a difference, so assigning the same rack name
            // again still counts as a change.
            ConnectedInstrumentReagentStationRackName = AssignablePipelineStage.Create("Connected instrument reagent station name", "", PipelineComparers.Equality(new EqualityCheck<string>((a, b) => false)));

            InstrumentOptionsCollector = new CollectingPipelineStage<string>("Instrument options collector", Enumerable.Empty<IPipelineStage<string>>());

            // Blank or null options are dropped. Two sets that hold the same names in another
            // order or letter case compare equal, so reordering alone is not a change.
            InstrumentOptions = InstrumentOptionsCollector
                .WithConditionalSuspender(ConnectionUnderwaySuspension)
                .UnaryOperation("Remove null options", opts => opts.Where(opt => !string.IsNullOrWhiteSpace(opt)))
                .WithEqualityCheck(PipelineComparers.IgnoreOrderSequenceEqualityComparer(StringComparer.OrdinalIgnoreCase))
                .WithCache<IEnumerable<string>>();

            // A blank type yields InstrumentDescriptor.NoInstrument, whatever the options are.
            ConnectedInstrumentDescriptor = PipelineOperations.Create("Connected instrument descriptor",
                (string type, IEnumerable<string> options) => string.IsNullOrWhiteSpace(type) ? InstrumentDescriptor.NoInstrument : new InstrumentDescriptor(type, options),
                ConnectedInstrumentType.WithConditionalSuspender(ConnectionUnderwaySuspension),
                InstrumentOptions).WithCache();
        }

        public AssignablePipelineStage<PipelineSuspensionState> ConnectionUnderwaySuspension { get; }

        public AssignablePipelineStage<string> ConnectedInstrumentType { get; }

        public AssignablePipelineStage<string> ConnectedInstrumentReagentStationRackName { get; }

        public CollectingPipelineStage<string> InstrumentOptionsCollector { get; }

        public IPipelineStage<IEnumerable<string>> InstrumentOptions { get; }

        public IPipelineStage<InstrumentDescriptor> ConnectedInstrumentDescriptor { get; }

        public void Suspend()
        {
            ConnectionUnderwaySuspension.SetValue(PipelineSuspensionState.Suspended);
        }

        public void Resume()
        {
            ConnectionUnderwaySuspension.SetValue(PipelineSuspensionState.Active);
        }

        public void ClearOptionOutputs()
        {
            var currentOptionInputs = InstrumentOptionsCollector.CurrentInputs.ToList();
            InstrumentOptionsCollector.RemoveInputs(currentOptionInputs);
        }

        public AssignablePipelineStage<string> CreateOptionOutput()
        {
            // Starts as null, which the blank filter removes until a value is assigned.
            var optionOutput = new AssignablePipelineStage<string>("Option assignable", null);
            InstrumentOptionsCollector.AddInputs(new[] { optionOutput });
            return optionOutput;
        }
    }
}
