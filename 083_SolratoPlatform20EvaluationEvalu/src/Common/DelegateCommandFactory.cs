using System;
using Solrato.Platform20.Common.Commands;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Common
{
    /// <summary>
    /// Builds commands that can be disabled permanently regardless of the usual enable check.
    /// </summary>
    public static class DelegateCommandFactory
    {
        public static DelegateCommand Create(Action executeMethod, Func<bool> canExecuteMethod,
            bool canNeverExecute)
        {
            // The supplied check is ignored here, so the command stays disabled.
            if (canNeverExecute)
            {
                return new DelegateCommand(executeMethod, () => false);
            }

            // if false, we need the callback, and it will be invoked when the Execute status needs to be checked
            return new DelegateCommand(executeMethod, canExecuteMethod);
        }
    }
}
