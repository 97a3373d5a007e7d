/*
 * Recognizes the layout of an epitope binning step and generates its cycles. A fixed set of
 * AssayStepCommandValidator patterns describes capture and pre-immobilized layouts in premix,
 * sandwich and tandem forms, each with Dual variants. GiveBestGuessForCommands tries these
 * patterns in a fixed order and maps the commands of the first match to antibody and antigen
 * roles. Generate hands the work to one of two injected generators, depending on whether a primary
 * command is given. PreImmobilizedAssayCycleGenerator is one such generator. It spreads the
 * secondary antibodies over cycles and channels that share an immobilized ligand, padding empty
 * slots with running buffer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.MethodBuilderModel;

namespace Solrato.Platform20.Control.EpitopeBinning {
    public class EpitopeAssayCycleGenerator {
        /// <summary>
        /// Used by Generate when parameters carry no PrimaryCommandId.
        /// </summary>
        private readonly IEpitopeBinningAssayCycleGenerator _secondOnlyGenerator;
        /// <summary>
        /// Used by Generate when parameters carry a PrimaryCommandId.
        /// </summary>
        private readonly IEpitopeBinningAssayCycleGenerator _firstAndSecondGenerator;

        public EpitopeAssayCycleGenerator(IEpitopeBinningAssayCycleGenerator secondOnlyGenerator,
                                          IEpitopeBinningAssayCycleGenerator firstAndSecondGenerator) {
            _secondOnlyGenerator = secondOnlyGenerator;
            _firstAndSecondGenerator = firstAndSecondGenerator;
        }

        /// <summary>
        /// Matches a childless variable Capture followed directly by a childless variable Analyte,
        /// in one command list at any depth, in a step with no top-level MultiCycleLoop.
        /// </summary>
        private AssayStepCommandValidator CapturePremixValidator { get; } = new AssayStepCommandValidator()
                                                                       .ContainsOrdered(
                                                                            new CommandDescription(CommandType.Capture,
                                                                                                   true),
                                                                            new CommandDescription(
                                                                                CommandType.Analyte,
                                                                                true))
                                                                       .IsNotWithinStep();

        /// <summary>
        /// Matches variable Capture, non-variable Analyte, then variable Analyte, adjacent and in
        /// this order, all without children.
        /// </summary>
        private AssayStepCommandValidator CaptureSandwichValidator { get; } = new AssayStepCommandValidator()
                                                                        .ContainsOrdered(
                                                                             new CommandDescription(
                                                                                 CommandType.Capture, true),
                                                                             new CommandDescription(
                                                                                 CommandType.Analyte,
                                                                                 false),
                                                                             new CommandDescription(
                                                                                 CommandType.Analyte,
                                                                                 true))
                                                                        .IsNotWithinStep();

        /// <summary>
        /// Matches non-variable Capture followed by two variable Analyte commands, all adjacent and
        /// without children.
        /// </summary>
        private AssayStepCommandValidator CaptureTandemValidator { get; } = new AssayStepCommandValidator()
                                                                      .ContainsOrdered(
                                                                           new CommandDescription(
                                                                               CommandType.Capture, false),
                                                                           new CommandDescription(
                                                                               CommandType.Analyte,
                                                                               true),
                                                                           new CommandDescription(
                                                                               CommandType.Analyte,
                                                                               true))
                                                                      .IsNotWithinStep();

        /// <summary>
        /// Matches one childless variable Analyte. DoesNotContain rejects the step when some
        /// command list consists of exactly one childless Capture command.
        /// </summary>
        private AssayStepCommandValidator PreImmobilizedPremixValidator { get; } = new AssayStepCommandValidator()
                                                                             .ContainsOrdered(
                                                                                  new CommandDescription(
                                                                                      CommandType
                                                                                          .Analyte,
                                                                                      true))
                                                                             .DoesNotContain(CommandType.Capture)
                                                                             .IsNotWithinStep();

        /// <summary>
        /// Matches a non-variable Analyte directly followed by a variable Analyte, with the same
        /// Capture and MultiCycleLoop exclusions as the other pre-immobilized patterns.
        /// </summary>
        private AssayStepCommandValidator PreImmobilizedSandwichValidator { get; } = new AssayStepCommandValidator()
                                                                              .ContainsOrdered(
                                                                                   new CommandDescription(
                                                                                       CommandType
                                                                                           .Analyte,
                                                                                       false),
                                                                                   new CommandDescription(
                                                                                       CommandType
                                                                                           .Analyte,
                                                                                       true))
                                                                              .DoesNotContain(CommandType.Capture)
                                                                              .IsNotWithinStep();

        /// <summary>
        /// Matches two adjacent variable Analyte commands, with the same Capture and MultiCycleLoop
        /// exclusions as the other pre-immobilized patterns.
        /// </summary>
        private AssayStepCommandValidator PreImmobilizedTandemValidator { get; } = new AssayStepCommandValidator()
                                                                             .ContainsOrdered(
                                                                                  new CommandDescription(
                                                                                      CommandType
                                                                                          .Analyte,
                                                                                      true),
                                                                                  new CommandDescription(
                                                                                      CommandType
                                                                                          .Analyte,
                                                                                      true))
                                                                             .DoesNotContain(CommandType.Capture)
                                                                             .IsNotWithinStep();

        /// <summary>
        /// Matches a non-variable Capture followed by a Dual command of any solution setting. That
        /// Dual must have exactly two child Dual commands, both variable and both without children.
        /// </summary>
        public AssayStepCommandValidator CaptureDualTandemValidator { get; } = new AssayStepCommandValidator()
                                                                         .ContainsOrdered(
                                                                              new CommandDescription(
                                                                                  CommandType.Capture,
                                                                                  false),
                                                                              new CommandDescription(
                                                                                  CommandType.Dual,
                                                                                  childCommands: new[] {
                                                                                      new CommandDescription(
                                                                                          CommandType
                                                                                              .Dual,
                                                                                          true),
                                                                                      new CommandDescription(
                                                                                          CommandType
                                                                                              .Dual,
                                                                                          true),
                                                                                  }))
                                                                         .IsNotWithinStep();

        /// <summary>
        /// Matches a variable Capture followed by a Dual whose two children are a non-variable Dual
        /// and then a variable Dual.
        /// </summary>
        public AssayStepCommandValidator CaptureDualSandwichValidator { get; } = new AssayStepCommandValidator()
                                                                          .ContainsOrdered(
                                                                               new CommandDescription(
                                                                                   CommandType.Capture,
                                                                                   true),
                                                                               new CommandDescription(
                                                                                   CommandType.Dual,
                                                                                   childCommands: new[] {
                                                                                       new CommandDescription(
                                                                                           CommandType
                                                                                               .Dual,
                                                                                           false),
                                                                                       new CommandDescription(
                                                                                           CommandType
                                                                                               .Dual,
                                                                                           true),
                                                                                   }))
                                                                          .IsNotWithinStep();

        /// <summary>
        /// Matches a Dual whose two children are both variable Dual commands. It also carries the
        /// Capture and MultiCycleLoop exclusions.
        /// </summary>
        public AssayStepCommandValidator PreImmobilizedDualTandemValidator { get; } = new AssayStepCommandValidator()
                                                                                .ContainsOrdered(
                                                                                     new CommandDescription(
                                                                                         CommandType.Dual,
                                                                                         childCommands: new[] {
                                                                                             new CommandDescription(
                                                                                                 CommandType
                                                                                                     .Dual,
                                                                                                 true),
                                                                                             new CommandDescription(
                                                                                                 CommandType
                                                                                                     .Dual,
                                                                                                 true),
                                                                                         }))
                                                                                .DoesNotContain(
                                                                                     CommandType.Capture)
                                                                                .IsNotWithinStep();

        /// <summary>
        /// Matches a Dual whose children are a non-variable Dual and then a variable Dual. It also
        /// carries the Capture and MultiCycleLoop exclusions.
        /// </summary>
        public AssayStepCommandValidator PreImmobilizedDualSandwichValidator { get; } =
            new AssayStepCommandValidator()
                .ContainsOrdered(
                     new CommandDescription(
                         CommandType.Dual,
                         childCommands: new[] {
                             new CommandDescription(CommandType.Dual, false),
                             new CommandDescription(CommandType.Dual, true),
                         }))
                .DoesNotContain(CommandType.Capture)
                .IsNotWithinStep();

        /// <summary>
        /// The patterns are tried in order: Dual layouts first, then tandem, sandwich and premix.
        /// Within each pair, pre-immobilized is tried before capture, and the first validator that
        /// passes decides the roles. Matched commands are read by position from the validator's
        /// list. Where a Dual appears, the code reads the Dual parent's two children as the
        /// second-level commands. When nothing matches, all three role ids are null, while both
        /// regeneration ids are still looked up.
        /// </summary>
        public EpitopeAssayGuess GiveBestGuessForCommands(AssayStep step) {
            // The id of the first non-variable General command, as GetNth picks it. It is passed
            // to EpitopeAssayGuess as Blocking.
            var antigenRegenId =
                GetCommandId(step, CommandType.General, false, 1);
            // The id of the first non-variable Regeneration command. It is passed to
            // EpitopeAssayGuess as Regeneration.
            var antibodyRegenId =
                GetCommandId(step, CommandType.Regeneration, false, 1);
            Guid? antigenId;
            Guid? secondAntibodyId;
            Guid? firstAntibodyId;

            if (PreImmobilizedDualTandemValidator.Validate(step)) {
                // GetValidationCommands reruns the whole match, so the list read here is rebuilt
                // rather than reused from Validate.
                var commands = PreImmobilizedDualTandemValidator.GetValidationCommands(step).ToList();

                antigenId = null;
                // The code reads the outer Dual at position 0, with its second child as the second
                // antibody and its first child as the first antibody.
                secondAntibodyId = commands[0].ChildCommands[1].UniqueId;
                firstAntibodyId = commands[0].ChildCommands[0].UniqueId;
            } else if (CaptureDualTandemValidator.Validate(step)) {
                var commands = CaptureDualTandemValidator.GetValidationCommands(step).ToList();

                // The Capture command supplies the antigen id here, and the Dual's children supply
                // both antibodies.
                antigenId = commands[0].UniqueId;
                secondAntibodyId = commands[1].ChildCommands[1].UniqueId;
                firstAntibodyId = commands[1].ChildCommands[0].UniqueId;
            } else if (PreImmobilizedDualSandwichValidator.Validate(step)) {
                var commands = PreImmobilizedDualSandwichValidator.GetValidationCommands(step).ToList();

                // In a pre-immobilized sandwich the first antibody has no command, so the Dual's
                // first child is taken as the antigen.
                firstAntibodyId = null;
                secondAntibodyId = commands[0].ChildCommands[1].UniqueId;
                antigenId = commands[0].ChildCommands[0].UniqueId;
            } else if (CaptureDualSandwichValidator.Validate(step)) {
                var commands = CaptureDualSandwichValidator.GetValidationCommands(step).ToList();

                // The variable Capture is taken as the first antibody, and the Dual's non-variable
                // child as the antigen.
                firstAntibodyId = commands[0].UniqueId;
                secondAntibodyId = commands[1].ChildCommands[1].UniqueId;
                antigenId = commands[1].ChildCommands[0].UniqueId;
            } else if (PreImmobilizedTandemValidator.Validate(step)) {
                var commands = PreImmobilizedTandemValidator.GetValidationCommands(step).ToList();

                // With no Capture, the two variable Analyte commands are read in list order as
                // first and second antibody.
                firstAntibodyId = commands[0].UniqueId;
                secondAntibodyId = commands[1].UniqueId;
                antigenId = null;
            } else if (CaptureTandemValidator.Validate(step)) {
                var commands = CaptureTandemValidator.GetValidationCommands(step).ToList();

                // Three commands are read: the Capture as antigen, then the two Analytes as first
                // and second antibody.
                antigenId = commands[0].UniqueId;
                firstAntibodyId = commands[1].UniqueId;
                secondAntibodyId = commands[2].UniqueId;
            } else if (PreImmobilizedSandwichValidator.Validate(step)) {
                var commands = PreImmobilizedSandwichValidator.GetValidationCommands(step).ToList();

                firstAntibodyId = null;
                // The non-variable Analyte is the antigen and the variable one is the second
                // antibody.
                antigenId = commands[0].UniqueId;
                secondAntibodyId = commands[1].UniqueId;
            } else if (CaptureSandwichValidator.Validate(step)) {
                var commands = CaptureSandwichValidator.GetValidationCommands(step).ToList();

                // The variable Capture is the first antibody, the non-variable Analyte the
                // antigen, and the final variable Analyte the second antibody.
                firstAntibodyId = commands[0].UniqueId;
                antigenId = commands[1].UniqueId;
                secondAntibodyId = commands[2].UniqueId;
            } else if (PreImmobilizedPremixValidator.Validate(step)) {
                var commands = PreImmobilizedPremixValidator.GetValidationCommands(step).ToList();

                // Only the single variable Analyte is assigned, as the second antibody.
                antigenId = null;
                firstAntibodyId = null;
                secondAntibodyId = commands[0].UniqueId;
            } else if (CapturePremixValidator.Validate(step)) {
                var commands = CapturePremixValidator.GetValidationCommands(step).ToList();

                antigenId = null;
                // The variable Capture is the first antibody and the variable Analyte the second.
                firstAntibodyId = commands[0].UniqueId;
                secondAntibodyId = commands[1].UniqueId;
            } else {
                antigenId = null;
                firstAntibodyId = null;
                secondAntibodyId = null;
            }

            // The argument order is first, second, blocking, antigen, regeneration, so
            // antigenRegenId goes into Blocking.
            return new EpitopeAssayGuess(firstAntibodyId, secondAntibodyId, antigenRegenId, antigenId, antibodyRegenId);
        }

        /// <summary>
        /// Dispatch depends only on whether PrimaryCommandId has a value. The chosen generator's
        /// result is returned unchanged.
        /// </summary>
        public bool Generate(Method method, AssayStep assayStep, IAssayStepModel model,
                             IEnumerable<string> immobilizedLigands, EpitopeBinningParameters parameters) {
            return parameters.PrimaryCommandId.HasValue
                       ? _firstAndSecondGenerator.TryGenerate(method, assayStep, model, immobilizedLigands, parameters)
                       : _secondOnlyGenerator.TryGenerate(method, assayStep, model, immobilizedLigands, parameters);
        }

        /// <summary>
        /// Filters on the exact IsSolutionVariable value, picks the nth match through GetNth, and
        /// yields null when GetNth yields null.
        /// </summary>
        private static Guid? GetCommandId(AssayStep step, CommandType type, bool variableSolution, int n) => BinningHelpers
            .GetNth(step.CycleTemplate.CommandList, c => c.CommandType == type && c.IsSolutionVariable == variableSolution, n)
            ?.UniqueId;
    }

    public class EpitopeBinningParameters {
        public EpitopeBinningParameters(IEnumerable<AntibodyDescriptor> primaryAntibodies,
                                        IEnumerable<AntibodyDescriptor> secondaryAntibodies,
                                        Guid? primaryCommandId, Guid? secondaryCommandId,
                                        CycleGenerationType cycleGenerationType) {
            // The antibody sequences are copied into new lists, so later changes to the caller's
            // sequences do not reach these parameters.
            PrimaryAntibodies = new List<AntibodyDescriptor>(primaryAntibodies);
            SecondaryAntibodies = new List<AntibodyDescriptor>(secondaryAntibodies);
            PrimaryCommandId = primaryCommandId;
            SecondaryCommandId = secondaryCommandId;
            CycleGenerationType = cycleGenerationType;
        }

        public List<AntibodyDescriptor> PrimaryAntibodies { get; }

        public List<AntibodyDescriptor> SecondaryAntibodies { get; }

        public Guid? PrimaryCommandId { get; }

        public Guid? SecondaryCommandId { get; }

        public CycleGenerationType CycleGenerationType { get; }
    }

    /// <summary>
    /// Fills new cycles with secondary antibody injections only. It needs SecondaryCommandId and
    /// ignores any primary command.
    /// </summary>
    public class PreImmobilizedAssayCycleGenerator : IEpitopeBinningAssayCycleGenerator {
        public bool TryGenerate(Method method, AssayStep assayStep, IAssayStepModel model,
                                IEnumerable<string> immobilizedLigands, EpitopeBinningParameters parameters) {
            // Without a secondary command there is no injection to fill, so nothing is generated.
            if (!parameters.SecondaryCommandId.HasValue) return false;
            var step = new EpitopeAssay(method, assayStep, model);

            var antibodies = parameters.SecondaryAntibodies.Count;
            var secondaryCommandId = parameters.SecondaryCommandId.Value;

            // Running buffer injection used to fill the channel slots left over after the last
            // antibody.
            var dummyBuffer = new AntibodyDescriptor(step.RunningBuffer);

            // immobilizedLigands is indexed by channel number minus one, so it must have an entry
            // for every active channel number.
            var channelsWithSameLigand =
                GetChannelsWithSameLigand(immobilizedLigands.ToList(), step.ActiveChannels);

            // No active channels means no groups, and so nothing to generate.
            if (!channelsWithSameLigand.Any()) return false;

            var expectedLigandCount = channelsWithSameLigand[0].Count;
            // Every ligand must be immobilized on the same number of channels, otherwise the slot
            // layout below cannot be built.
            if (!channelsWithSameLigand.All(channels => channels.Count == expectedLigandCount)) return false;

            // Transposes the groups so that slot i takes the i-th channel of every ligand group.
            // For example, with channels 1 to 4 carrying ligands A, B, A, B, the groups are A
            // [1,3] and B [2,4], and the slots are [1,2] and [3,4].
            var channelsLists = Enumerable.Range(0, expectedLigandCount)
                                          .Select(i => channelsWithSameLigand.Select(list => list[i])).ToList();

            // One antibody per slot per cycle, so each cycle holds as many antibodies as there are
            // channels per ligand.
            var channelsPerCycle = channelsLists.Count;

            // Rounded-up division. With 5 antibodies and 2 slots, (5 + 2 - 1) / 2 = 3 cycles. With
            // 0 antibodies, no cycle is added, yet the method still returns true.
            var cyclesToAdd = (antibodies + channelsPerCycle - 1) / channelsPerCycle;

            for (var c = 0; c < cyclesToAdd; c++) {
                // AddCycle adds the cycle to the step model before its channel data is written.
                var cycle = step.AddCycle();

                for (var i = 0; i < channelsPerCycle; i++) {
                    // Antibodies are assigned cycle by cycle, slot by slot. In the 5-antibody
                    // example, cycle 2 holds antibody 4 in slot 0 and buffer in slot 1.
                    var antibodyIndex = c * channelsPerCycle + i;
                    var antibody = parameters.SecondaryAntibodies.Count > antibodyIndex
                                       ? parameters.SecondaryAntibodies[antibodyIndex]
                                       : dummyBuffer;

                    // The same antibody goes to every channel in the slot, one channel per ligand,
                    // on the secondary command's Injection row.
                    foreach (var channel in channelsLists[i])
                        BinningHelpers.SetChannelData(
                            cycle.GetChannelData(secondaryCommandId, PositionRowType.Injection, channel),
                            antibody);
                }
            }

            // Runs once, after all cycles are filled, with the secondary command id.
            CaptureAssayCycleGenerator.UpdatePositionsGroups(method, assayStep, parameters.SecondaryCommandId.Value);
            return true;
        }

        /// <summary>
        /// Groups follow the first appearance of each ligand in the ascending channel order, and
        /// each group lists its channels in ascending order.
        /// </summary>
        private static List<List<int>> GetChannelsWithSameLigand(List<string> ligandsInChannels, IEnumerable<int> activeChannels) =>
            activeChannels.GroupBy(channel => ligandsInChannels[channel - 1]).Select(g => g.ToList()).ToList();
    }
}
