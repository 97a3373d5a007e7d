/*
 * Builds one analysis step that holds a capture, an analyte and a regeneration command, with the
 * capture marked as solution-variable. It then checks which command the epitope cycle generator
 * picks for each role. The guess is read only from the command order in the step's cycle template
 * and from the capture flag.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.EpitopeBinning;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Xunit;

namespace Solrato.Tests.ControlEpitopeBinning
{
    /// <summary>
    /// Epitope binning (048): the layout of an assay step is recognised from its command order and
    /// the commands get their roles.
    /// </summary>
    public class EpitopeAssayGuessTests
    {
        [Fact]
        public void CapturePremixStepGivesFirstSecondAndRegenerationCommands()
        {
            var method = new Method();
            var step = method.AssaySteps.AddStep(method, AssayStepType.Analysis, method.ChannelSelections);
            var retriever = new MethodBuilderSeries8PositioningGroupRetriever();
            var existing = new List<BaseCommand>();
            var capture = CommandFactory.CreateCommand(retriever, method, CommandType.Capture, "Capture", 1, step, existing);
            capture.IsSolutionVariable = true;
            var sample = CommandFactory.CreateCommand(retriever, method, CommandType.Analyte, "Sample", 2, step, existing);
            var regeneration = CommandFactory.CreateCommand(retriever, method, CommandType.Regeneration, "Regeneration", 3, step, existing);
            // The commands enter the step's cycle template in this order, and the guess is made
            // from that list.
            step.CycleTemplate.CommandList.AddRange(new[] { capture, sample, regeneration });

            // The generator is built with null dependencies; only its guess is used.
            var guess = new EpitopeAssayCycleGenerator(null, null).GiveBestGuessForCommands(step);

            Assert.Equal(capture.UniqueId, guess.First);
            Assert.Equal(sample.UniqueId, guess.Second);
            // This layout has no separate antigen or blocking command, so those roles stay null.
            Assert.Null(guess.Antigen);
            Assert.Equal(regeneration.UniqueId, guess.Regeneration);
            Assert.Null(guess.Blocking);
        }
    }
}
