/*
 * Declares a context exposing Fail with error text, Success and the selected commands, plus a
 * delegate that validates a step's commands against such a context.
 */
using System.Collections.Generic;
using  Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Control.EpitopeBinning {
    public interface IValidationContext {
        bool Fail(string errorText);

        bool Success();

        IList<BaseCommand> SelectedCommands { get; }
    }

    public delegate bool AssayStepValidator(AssayStep step, IEnumerable<BaseCommand> commands, IValidationContext context);
}
