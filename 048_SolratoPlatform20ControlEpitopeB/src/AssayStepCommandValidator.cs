/*
 * Checks an assay step's cycle-template command list against rules added through Condition, and
 * each builder method returns the same validator so rules can be chained. Rules run in insertion
 * order against a fresh private context that gathers Fail messages and, for ordered-containment
 * rules, the matched commands. GetValidationErrors and GetValidationCommands each rerun every
 * rule, and Validate passes when no error was recorded.
 */
namespace Solrato.Platform20.Control.EpitopeBinning
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Solrato.Platform20.Common.Formatting;
    using Solrato.Platform20.Common.MethodBuilderModel.Models;

    public class AssayStepCommandValidator
    {
        private readonly List<AssayStepValidator> _validators = new List<AssayStepValidator>();

        public AssayStepCommandValidator IsNotWithinStep()
        {
            return Condition((a, cmds, context) =>
            {
                // The || short-circuits, so a non-recurring step passes without touching the
                // context; any other step has the message recorded by Fail, which returns false.
                return a.RecurrenceType == RecurrenceType.None || context.Fail("Assay step cannot be a 'within' step.");
            });
        }

        public AssayStepCommandValidator DoesNotContain(CommandType type)
        {
            return Condition((a, cmds, context) =>
            {
                if (!cmds.Any(c => c.CommandType == type))
                {
                    return context.Success();
                }

                return context.Fail(Formatter.Invariant($"Found of type {type}"));
            });
        }

        public AssayStepCommandValidator ContainsOrdered(params CommandType[] type)
        {
            return Condition((a, cmds, errors) =>
            {
                // One predicate per requested type, so ContainsOrdered(A, B) needs an A somewhere
                // before a later B.
                var requiredOrder = type.Select<CommandType, Func<BaseCommand, bool>>(t => c => c.CommandType == t);
                return AssayStepContains(requiredOrder, cmds, errors);
            });
        }

        public AssayStepCommandValidator ContainsOrdered(params CommandDescription[] type)
        {
            return Condition((a, cmds, errors) =>
            {
                // Here each predicate is a recursive structural match, so children and the
                // solution-variable flag also count.
                var requiredOrder = type.Select<CommandDescription, Func<BaseCommand, bool>>(t => c => Ordered(c, t));
                return AssayStepContains(requiredOrder, cmds, errors);
            });
        }

        /// <summary>
        /// A null description is a wildcard. Otherwise the type must match, IsSolutionVariable is
        /// compared only when the description sets it, and children must agree in count and then
        /// pairwise by index, so two described children never match three actual ones.
        /// </summary>
        private static bool Ordered(BaseCommand c, CommandDescription desc)
        {
            if (desc == null)
            {
                return true;
            }

            if (c == null)
            {
                return false;
            }

            if (c.CommandType != desc.CommandType)
            {
                return false;
            }

            if (desc.IsSolutionVariable is not null && c.IsSolutionVariable != desc.IsSolutionVariable)
            {
                return false;
            }

            if (desc.ChildCommands.Length != c.ChildCommands.Count)
            {
                return false;
            }

            return desc.ChildCommands.Select((a, b) => (c.ChildCommands[b], a)).All(a => Ordered(a.Item1, a.Item2));
        }

        public IEnumerable<BaseCommand> GetValidationCommands(AssayStep step)
        {
            var context = new ValidationContext();
            foreach (var assayStepValidator in _validators)
            {
                // Each rule's return value is ignored; only what it writes into the context
                // matters.
                assayStepValidator(step, step.CycleTemplate.CommandList, context);
            }

            return context.SelectedCommands;
        }

        public IEnumerable<string> GetValidationErrors(AssayStep step)
        {
            var context = new ValidationContext();
            foreach (var assayStepValidator in _validators)
            {
                assayStepValidator(step, step.CycleTemplate.CommandList, context);
            }

            return context.Errors;
        }

        public bool Validate(AssayStep step)
        {
            return !GetValidationErrors(step).Any();
        }

        public AssayStepCommandValidator()
        {
        }

        /// <summary>
        /// Greedy in-order search in which each predicate takes the first matching command after
        /// the previous match. For example, commands A B A C with required A C select the first A
        /// and then C, while required C A fails because no A follows C.
        /// </summary>
        private static bool AssayStepContains(IEnumerable<Func<BaseCommand, bool>> expectedOrder, IEnumerable<BaseCommand> cmds, IValidationContext errors)
        {
            var list = new List<BaseCommand>();
            foreach (var func in expectedOrder)
            {
                // ToList materialises the remainder so Any and First do not rerun SkipWhile.
                cmds = cmds.SkipWhile(c => !func(c)).ToList();
                if (!cmds.Any())
                {
                    return errors.Fail(Formatter.Invariant($"Assay step must have the following commands in the following order: {string.Join(" ", expectedOrder)}"));
                }

                list.Add(cmds.First());
                cmds = cmds.Skip(1);
            }

            // Matches are published only after every predicate has found one, so a failed rule
            // adds no selected commands.
            foreach (var item in list)
            {
                errors.SelectedCommands.Add(item);
            }

            return true;
        }

        public AssayStepCommandValidator Condition(AssayStepValidator validator)
        {
            _validators.Add(validator);
            return this;
        }

        private class ValidationContext : IValidationContext
        {
            private readonly List<string> _errors = new List<string>();
            private readonly List<BaseCommand> _selectedCommands = new List<BaseCommand>();

            public bool Fail(string error)
            {
                _errors.Add(error);
                return false;
            }

            public IEnumerable<string> Errors => _errors;

            public bool Success() => true;

            public IList<BaseCommand> SelectedCommands => _selectedCommands;
        }
    }
}
