/*
 * Wraps step validation around an ordered list of rules built by chaining calls. ContainsOrdered
 * rules look for a contiguous run of matching commands at any depth. DoesNotContain rules reject a
 * step when some command list matches a description sequence exactly. IsNotWithinStep rejects a
 * top-level MultiCycleLoop. HasFailed walks the rules in the order they were added and returns
 * early on the first failure. When every rule passes, it merges the matches of all ContainsOrdered
 * rules into one list of commands, with duplicates by UniqueId removed. Callers read that list by
 * position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Control.EpitopeBinning {
    public class AssayStepCommandValidator {
        /// <summary>
        /// Rules in the order they were chained. HasFailed checks them in this order. The
        /// description list is null for IsNotWithin, since that rule needs none.
        /// </summary>
        private readonly List<Tuple<Relation, List<CommandDescription>>> _filters =
            new List<Tuple<Relation, List<CommandDescription>>>();

        /// <summary>
        /// Requires a contiguous run of commands matching these descriptions, in this order, inside
        /// one command list at any depth. The matched commands become the validator's result.
        /// Returns this, so calls can chain.
        /// </summary>
        public AssayStepCommandValidator ContainsOrdered(params CommandDescription[] descriptions) {
            _filters.Add(new Tuple<Relation, List<CommandDescription>>(Relation.ContainsOrdered,
                                                                       new List<CommandDescription>(descriptions)));
            return this;
        }

        /// <summary>
        /// Each type becomes a description that accepts any solution setting and demands no child
        /// commands.
        /// </summary>
        public AssayStepCommandValidator DoesNotContain(params CommandType[] types) {
            _filters.Add(
                new Tuple<Relation, List<CommandDescription>>(Relation.DoesNotContain,
                                                              types.Select(t => new CommandDescription(t)).ToList()));
            return this;
        }

        public AssayStepCommandValidator DoesNotContain(params CommandDescription[] descriptions) {
            _filters.Add(new Tuple<Relation, List<CommandDescription>>(Relation.DoesNotContain,
                                                                       new List<CommandDescription>(descriptions)
                                                                          ));
            return this;
        }

        /// <summary>
        /// Fails when any top-level command of the cycle template is a MultiCycleLoop. Nested
        /// commands are not inspected.
        /// </summary>
        public AssayStepCommandValidator IsNotWithinStep() {
            _filters.Add(new Tuple<Relation, List<CommandDescription>>(Relation.IsNotWithin, null));
            return this;
        }

        /// <summary>
        /// True only when no rule failed and the merged list of matched commands is non-empty.
        /// </summary>
        public bool Validate(AssayStep step) {
            return GetValidationCommands(step).Any();
        }

        /// <summary>
        /// HasFailed leaves commands non-null whenever it returns false, so ToList is reached only
        /// on success.
        /// </summary>
        public IEnumerable<BaseCommand> GetValidationCommands(AssayStep step) {
            if (HasFailed(step, out var commands)) return Enumerable.Empty<BaseCommand>();
            return commands.ToList();
        }

        /// <summary>
        /// Returns true when the step fails. On success, mappedCommands holds the matched commands,
        /// deduplicated by UniqueId, where the copy with the highest Nesting is preferred.
        /// </summary>
        private bool HasFailed(AssayStep step,
                               out IList<BaseCommand> mappedCommands) {
            mappedCommands = null;
            var results = new List<IList<BaseCommand>>();

            foreach (var filter in _filters) {
                switch (filter.Item1) {
                    case Relation.IsNotWithin:
                        var containsLoop = step.CycleTemplate.CommandList.Any(c => c.CommandType == CommandType.MultiCycleLoop);
                        if (containsLoop) return true;
                        break;
                    case Relation.DoesNotContain:
                        var doesContainMatches =
                            MatchesDeep(step.CycleTemplate.CommandList, filter.Item2, ListMatches);
                        if (doesContainMatches) return true;
                        break;
                    case Relation.ContainsOrdered:
                        // The flattened list of every command at every depth is passed to
                        // GetBaseCommand and ByUnion to resolve the matched commands against the
                        // whole template.
                        var allCommands = step.CycleTemplate.CommandList.Flatten(c => c.ChildCommands).ToList();

                        var resultOfContainsDeep = ContainsDeep(step.CycleTemplate.CommandList, filter.Item2,
                            (commands, descriptions) => SequencesMatch(commands, descriptions, step, allCommands));
                        // No command list at any depth held the required run, so the step fails.
                        if (DidNotMatch(resultOfContainsDeep)) return true;
                        var unionCommands = resultOfContainsDeep
                                .SelectMany(a => a)
                                .ByUnion(allCommands)
                                .Cast<BaseCommand>()
                                .ToList();

                        results.AddRange(resultOfContainsDeep);
                        // Each ContainsOrdered rule overwrites mappedCommands, so with several
                        // such rules the last union is kept. It is intersected below with the
                        // matches of all the rules.
                        mappedCommands = unionCommands;
                        break;
                }
            }

            // The stable descending sort followed by GroupBy keeps, for each UniqueId, the first
            // command with the highest Nesting.
            var results1 = results
                           .SelectMany(a => a)
                           .OrderByDescending(r => r.Nesting)
                           .GroupBy(r => r.UniqueId)
                           .Select(r => r.First())
                           .ToList();

            mappedCommands = mappedCommands?.ByIntersection(results)
                                           .Cast<BaseCommand>()
                                           .ToList();

            // Stays null only if no ContainsOrdered rule ran, so a validator without one always
            // fails.
            if (mappedCommands == null) {
                return true;
            }

            mappedCommands = mappedCommands
                             .OrderByDescending(r => r.Nesting)
                             .GroupBy(r => r.UniqueId)
                             .Select(r => r.First())
                             .Union(results1)
                             .ToList();

            return false;
        }

        /// <summary>
        /// Tries the whole list first, then recurses into each command's children. It stops at the
        /// first list that matches.
        /// </summary>
        private static bool MatchesDeep(ICollection<BaseCommand> stepCommandList, List<CommandDescription> descriptions,
                                        Func<IList<BaseCommand>, List<CommandDescription>, bool> commandsMatchDescriptions) {
            if (commandsMatchDescriptions(stepCommandList.ToList(), descriptions)) return true;

            return stepCommandList.Any(c => MatchesDeep(c.ChildCommands, descriptions, commandsMatchDescriptions));
        }

        /// <summary>
        /// Collects the first matching run in this list plus those found in every descendant list,
        /// from the outermost list inward. Empty results are dropped.
        /// </summary>
        private static IList<IList<BaseCommand>> ContainsDeep(ICollection<BaseCommand> stepCommandList,
                                                              List<CommandDescription> descriptions,
                                                              Func<IList<BaseCommand>, List<CommandDescription>,
                                                                  IList<BaseCommand>> containsMatching) {
            var list = new List<IList<BaseCommand>>();
            var result = containsMatching(stepCommandList.ToList(), descriptions);
            if (!result.IsEmpty())
                list.Add(result);

            foreach (var command in stepCommandList) {
                var subresult = ContainsDeep(command.ChildCommands, descriptions, containsMatching);
                if (!subresult.IsEmpty())
                    list.AddRange(subresult);
            }

            return list;
        }

        /// <summary>
        /// Requires an exact length match, then checks position by position. For example, a single
        /// Capture description matches the list [Capture] but not [Capture, Analyte].
        /// </summary>
        private static bool ListMatches(IList<BaseCommand> commands, List<CommandDescription> descriptions) {
            if (commands.Count != descriptions.Count) return false;
            return !descriptions.Where((t, i) => Match(commands[i], t) == null).Any();
        }

        private static bool DidNotMatch(IEnumerable<IList<BaseCommand>> pairs) => pairs.IsEmpty();

        /// <summary>
        /// Slides a window of descriptions.Count commands from the left and returns the first
        /// window where every position matches, mapped through GetBaseCommand. For example, with
        /// the commands [Capture, Analyte, Analyte] and the descriptions [Analyte, Analyte], start
        /// 0 fails on Capture and start 1 matches.
        /// </summary>
        private static IList<BaseCommand> SequencesMatch(IList<BaseCommand> commands, List<CommandDescription> descriptions, AssayStep step, IList<BaseCommand> allCommands) {
            for (var i = 0; i < commands.Count; i++) {
                var failed = false;
                for (var j = 0; j < descriptions.Count; j++) {
                    // Once the window runs past the end, no later start can fit either, so the
                    // search ends with null.
                    if (i + j >= commands.Count) return null;
                    var command = commands[i + j];

                    var match = Match(command, descriptions[j]);
                    if (match == null) {
                        failed = true;
                        break;
                    }

                    // This writes into the copy that ContainsDeep made with ToList, not into the
                    // template's own list.
                    commands[i + j] = match;
                }

                if (failed) continue;
                return commands.GetRange(i, descriptions.Count)
                               .Select(c => c.GetBaseCommand(step, allCommands))
                               .ToList();
            }

            return null;
        }

        /// <summary>
        /// Returns the command itself when it matches, otherwise null. A null Variable accepts any
        /// solution setting. The children must match the child descriptions exactly, so a
        /// description without children accepts only a command without children.
        /// </summary>
        private static BaseCommand Match(BaseCommand command, CommandDescription searched) {
            if (searched.Type != command.CommandType) return null;
            if (searched.Variable != null && command.IsSolutionVariable != searched.Variable) return null;
            if (ListMatches(command.ChildCommands, searched.Children))
                return command;
            return null;
        }

        private enum Relation {
            ContainsOrdered,
            DoesNotContain,
            IsNotWithin
        }
    }

    /// <summary>
    /// Pattern for one command: its type, an optional required IsSolutionVariable value (null means
    /// either), and the exact child pattern.
    /// </summary>
    public class CommandDescription {
        public CommandDescription(CommandType type, bool? variable = null, params CommandDescription[] childCommands) {
            Type = type;
            Variable = variable;
            Children = new List<CommandDescription>(childCommands);
        }

        public CommandType Type { get; }

        public bool? Variable { get; }

        public List<CommandDescription> Children { get; }
    }
}
