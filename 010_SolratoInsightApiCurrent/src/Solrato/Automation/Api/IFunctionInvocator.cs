using System.Threading.Tasks;

namespace Solrato.Automation.Api
{
    /// <summary>
    /// A function the server offers; each call runs asynchronously and is followed by its token.
    /// </summary>
    public interface IFunctionInvocator<TParameter, TResult>
    {
        FunctionIdentifier<TParameter, TResult> Identifier { get; }

        IInvocationToken<TResult> Invoke(TParameter parameter);
    }

    /// <summary>
    /// One call of a function. Result is valid once WaitForCompletionAsync reports Completed.
    /// </summary>
    public interface IInvocationToken<TResult>
    {
        InvocationStatus Status { get; }

        TResult Result { get; }

        InvocationError Error { get; }

        Task<InvocationStatus> WaitForCompletionAsync();
    }

    public enum InvocationStatus
    {
        Queued,
        Invoking,
        Completed,
        ReportedError
    }

    /// <summary>
    /// Why a call failed.
    /// </summary>
    public sealed class InvocationError
    {
        public InvocationError(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }
}
