/*
 * Runs submitted functions in arrival order, with at most numOfRequest running at once. Invoke
 * wraps each call in a QueuedInvocation, whose own task starts and waits on its StartWait, then
 * queues it and signals _queueWait. Background loops, one per allowed slot, each take a slot from
 * _invocatorWait and one queued invocation. Each loop then releases that invocation's StartWait so
 * it runs, and waits on its EndWait before returning the slot. Callers read the outcome through
 * the returned token.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Solrato.Automation.Api;
using Solrato.Insight.Api.Current.Evaluation;
using Solrato.Platform20.Common.Logging;

namespace Solrato.Automation.Framework
{
    /// <summary>
    /// This is an internal class that the Engine interface instantiates to wrap a function as an IFunctionInvocator
    /// </summary>
    public sealed class ConstrainedFunctionInvoker<TParameter, TResult> : IFunctionInvocator<TParameter, TResult>
    {
        /// <summary>
        /// Counts free execution slots; starting at numOfRequest, it caps how many invocations run
        /// between StartWait release and EndWait.
        /// </summary>
        private readonly SemaphoreSlim _invocatorWait;
        /// <summary>
        /// Counts queued invocations not yet taken; Invoke releases it once per request.
        /// </summary>
        private readonly SemaphoreSlim _queueWait;
        private readonly ConcurrentQueue<QueuedInvocation> _requestQueue;
        private ILogger Logger { get; }

        public ConstrainedFunctionInvoker(Identifier identifier, Func<TParameter, TResult> function, int numOfRequest, ILogger logger)
        {
            _invocatorWait = new SemaphoreSlim(numOfRequest);
            _queueWait = new SemaphoreSlim(0);
            _requestQueue = new ConcurrentQueue<QueuedInvocation>();
            // The cast throws InvalidCastException if identifier is not a FunctionIdentifier with
            // the same type arguments.
            Identifier = (FunctionIdentifier<TParameter, TResult>)identifier;
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            Function = function ?? throw new ArgumentNullException(nameof(function));

            for (var index = 0; index < numOfRequest; index++)
            {
                // With numOfRequest loops and as many slots, e.g. 2, two invocations run together
                // and a third waits queued.
                Task.Run(() => InvokeLoop());
            }
        }

        public FunctionIdentifier<TParameter, TResult> Identifier { get; }
        private Func<TParameter, TResult> Function { get; }

        public IInvocationToken<TResult> Invoke(TParameter parameter)
        {
            var token = new QueuedInvocation(() => Function(parameter));
            // Enqueued before _queueWait is released, so a loop that passes the semaphore finds an
            // item to dequeue.
            _requestQueue.Enqueue(token);

            var description = "";
            if (parameter is GetEvaluationDataRequest evaluationReq)
            {
                if (evaluationReq.PathToEvaluation != null && evaluationReq.PathToEvaluation.Any())
                    description = $"Evaluation data request: {evaluationReq.PathToEvaluation.Aggregate((i, j) => $"{i}/{j}")}";
                if (evaluationReq.EvaluationId.HasValue)
                    description += evaluationReq.EvaluationId.Value.ToString();
            }
            else if (parameter is GetRunDataRequest runReq)
            {
                if (runReq.RunPath != null && runReq.RunPath.Any())
                    description = $"Run data request: {runReq.RunPath.Aggregate((i, j) => $"{i}/{j}")}";
                if (runReq.RunId.HasValue)
                    description += runReq.RunId.Value.ToString();
            }
            Logger.Info($"Request have queue number: {_requestQueue.Count}. {description}");

            _queueWait.Release();
            return token;
        }

        private async void InvokeLoop()
        {
            while (true)
            {
                try
                {
                    await _invocatorWait.WaitAsync();
                    await _queueWait.WaitAsync();

                    _requestQueue.TryDequeue(out var nextInvocation);

                    nextInvocation.StartWait.Release();

                    // Keeps the slot taken until the run ends, whether it succeeded or failed,
                    // since Invoke releases EndWait in a finally.
                    await nextInvocation.EndWait.WaitAsync();
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Runs after every pass, so an exception in a pass does not leave its slot
                    // taken.
                    _invocatorWait.Release();
                }
            }
        }

        /// <summary>
        /// Internal structure wrapping a task in a queued and constrained context
        /// </summary>
        private sealed class QueuedInvocation : IInvocationToken<TResult>
        {
            public QueuedInvocation(Func<TResult> invocation)
            {
                Invocation = invocation ?? throw new ArgumentNullException(nameof(invocation));
                StartWait = new SemaphoreSlim(0);
                EndWait = new SemaphoreSlim(0);
                _invocatorSource = new TaskCompletionSource<TResult>();
                // The started task waits on StartWait at once, so constructing the token does not
                // run the function.
                Task.Run(Invoke);
            }

            public Func<TResult> Invocation { get; }
            public SemaphoreSlim StartWait { get; }
            public SemaphoreSlim EndWait { get; }

            private readonly TaskCompletionSource<TResult> _invocatorSource;
            public Task<TResult> FullTask => _invocatorSource.Task;
            public InvocationStatus Status { get; private set; }
            public TResult Result => FullTask.Result;
            public InvocationError Error { get; private set; }

            public async void Invoke()
            {
                try
                {
                    Status = InvocationStatus.Queued;
                    await StartWait.WaitAsync();

                    Status = InvocationStatus.Invoking;
                    // Runs the function on a thread-pool task; an exception it throws lands in the
                    // catch and is stored on FullTask.
                    var res = await Task.Run(Invocation);

                    Status = InvocationStatus.Completed;
                    _invocatorSource.SetResult(res);
                }
                catch (Exception ex)
                {
                    Status = InvocationStatus.ReportedError;
                    _invocatorSource.SetException(ex);
                }
                finally
                {
                    // Released in all cases so the loop that started this invocation can move on.
                    EndWait.Release();
                    StartWait.Dispose();
                }
            }

            public async Task<InvocationStatus> WaitForCompletionAsync()
            {
                try
                {
                    // Exceptions are swallowed here; the outcome is reported through Status,
                    // Completed or ReportedError.
                    await FullTask.ConfigureAwait(false);
                }
                catch
                {
                    // don't care
                }

                return Status;
            }
        }
    }
}
