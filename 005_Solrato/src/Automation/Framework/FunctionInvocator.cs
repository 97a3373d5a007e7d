/*
 * Runs each function call at once on the thread pool, with no queue or limit, and returns a token
 * that reports the result. The token's Status stays Invoking until WaitForCompletionAsync is
 * awaited. That call then sets Completed, or on failure ReportedError together with Error.
 */
using System;
using System.Threading.Tasks;
using Solrato.Automation.Api;

namespace Solrato.Automation.Framework
{
    /// <summary>
    /// This is an internal class that the Engine interface instantiates to wrap a function as an IFunctionInvocator
    /// </summary>
    public sealed class FunctionInvoker<TParameter, TResult> : IFunctionInvocator<TParameter, TResult>
    {
        public FunctionInvoker(Identifier identifier, Func<TParameter, TResult> function)
        {
            // Throws InvalidCastException when identifier is not a FunctionIdentifier with these
            // type arguments.
            Identifier = (FunctionIdentifier<TParameter, TResult>)identifier;
            Function = function ?? throw new ArgumentNullException(nameof(function));
        }

        public FunctionIdentifier<TParameter, TResult> Identifier { get; }
        private Func<TParameter, TResult> Function { get; }


        public IInvocationToken<TResult> Invoke(TParameter parameter)
        {
            return new InvocationToken<TResult>(Task.Run(() => Function(parameter)));
        }
    }

    /// <summary>
    /// Internal structure wrapping a task as an invocation token
    /// </summary>
    internal sealed class InvocationToken<TResult> : IInvocationToken<TResult>
    {
        public InvocationToken(Task<TResult> invocation)
        {
            Invocation = invocation ?? throw new ArgumentNullException(nameof(invocation));
            // Set at construction because Task.Run has already started the task.
            Status = InvocationStatus.Invoking;
        }

        private Task<TResult> Invocation { get; }
        public InvocationStatus Status { get; private set; }
        /// <summary>
        /// Blocks until the task ends; a failed task throws here as an AggregateException.
        /// </summary>
        public TResult Result => Invocation.Result;
        public InvocationError Error { get; private set; }

        public async Task<InvocationStatus> WaitForCompletionAsync()
        {
            try
            {
                await Invocation.ConfigureAwait(false);
                Status = InvocationStatus.Completed;
            }
            catch (Exception ex)
            {
                // Only the exception message is kept.
                Error = new InvocationError(ex.Message);
                Status = InvocationStatus.ReportedError;
            }

            return Status;
        }
    }
}
