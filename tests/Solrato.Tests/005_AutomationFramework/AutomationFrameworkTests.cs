/*
 * Functions registered by name and by argument and result type are looked up, invoked and awaited
 * through the token each call returns. That token carries the status, result or error. Value
 * streams work in three stages. A listener gets the values held at the time it is added, then each
 * later value in order, and finally one conclusion saying why delivery ended. The Listener below
 * records all of this and sets an event on conclusion. The tests wait on that event before
 * asserting, so they do not depend on when delivery happens.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Solrato.Automation.Api;
using Solrato.Automation.Framework;
using Solrato.AutomationAPI;
using Solrato.Platform20.Common.Logging;
using Xunit;

namespace Solrato.Tests.AutomationFramework
{
    public class AutomationFrameworkTests
    {
        private sealed class Listener : IValueStreamListener<int>
        {
            /// <summary>
            /// When set, ValuesReceived throws, letting a test see how the stream handles a
            /// listener that fails.
            /// </summary>
            private readonly bool _throwOnValues;

            public Listener(bool throwOnValues = false) => _throwOnValues = throwOnValues;

            public int[] Latest { get; private set; }
            public List<int> Received { get; } = new List<int>();
            public List<ValueStreamConclusion> Conclusions { get; } = new List<ValueStreamConclusion>();
            public ManualResetEventSlim Ended { get; } = new ManualResetEventSlim();

            /// <summary>
            /// Receives the values held before the listener was added; these do not pass through
            /// ValuesReceived.
            /// </summary>
            public void ListenerAdded(int[] latestValues) => Latest = latestValues;

            public void ValuesReceived(ReadOnlySpan<int> values)
            {
                if (_throwOnValues)
                {
                    throw new InvalidOperationException("listener failed");
                }

                // Received is locked while values are appended, so appends do not overlap.
                lock (Received)
                {
                    Received.AddRange(values.ToArray());
                }
            }

            public void Concluded(ValueStreamConclusion conclusion)
            {
                Conclusions.Add(conclusion);
                // The conclusion is recorded before Ended is set, so a test that waits on Ended
                // finds it in the list.
                Ended.Set();
            }
        }

        [Fact]
        public async Task RegisteredFunction_IsInvokedThroughTheInterface()
        {
            var api = new ProgrammingInterface();
            api.RegisterFunctionHandler<int, string>("square", x => (x * x).ToString());

            // Lookup must match both generic types: the right name with string instead of int as
            // the argument type finds nothing.
            Assert.False(api.TryGetInvocator<string, string>("square", out _));
            Assert.True(api.TryGetInvocator<int, string>("square", out var invocator));
            Assert.Equal("square", invocator.Identifier.Identifier.Name);

            var token = invocator.Invoke(7);

            Assert.Equal(InvocationStatus.Completed, await token.WaitForCompletionAsync());
            Assert.Equal("49", token.Result);
        }

        [Fact]
        public async Task FailingFunction_ReportsErrorInsteadOfThrowing()
        {
            // An exception from the function becomes a ReportedError status, with the exception in
            // token.Error. Neither Invoke nor the await throws it.
            var invocator = new FunctionInvoker<int, int>("fail", x => throw new InvalidOperationException("no data"));

            var token = invocator.Invoke(1);

            Assert.Equal(InvocationStatus.ReportedError, await token.WaitForCompletionAsync());
            Assert.Equal("no data", token.Error.Message);
        }

        [Fact]
        public async Task ConstrainedInvoker_RunsNoMoreCallsAtOnceThanAllowed()
        {
            var running = 0;
            var maxRunning = 0;
            // The concurrency limit is 1. Each call counts itself in, records the peak and sleeps
            // 50 ms, so two unrestricted calls would overlap and push the peak to 2.
            var invoker = new ConstrainedFunctionInvoker<int, int>("slow", x =>
            {
                var now = Interlocked.Increment(ref running);
                InterlockedMax(ref maxRunning, now);
                Thread.Sleep(50);
                Interlocked.Decrement(ref running);
                return x + 1;
            }, 1, LogManager.GetLogger<AutomationFrameworkTests>());

            var first = invoker.Invoke(1);
            var second = invoker.Invoke(2);

            // The second token is awaited first; both must still complete, with results 1+1 = 2
            // and 2+1 = 3.
            Assert.Equal(InvocationStatus.Completed, await second.WaitForCompletionAsync());
            Assert.Equal(InvocationStatus.Completed, await first.WaitForCompletionAsync());
            Assert.Equal(new[] { 2, 3 }, new[] { first.Result, second.Result });
            Assert.Equal(1, maxRunning);
        }

        /// <summary>
        /// Raises target to value only if value is larger, retrying when another thread changes
        /// target between the read and the CompareExchange. Example: target 0, value 1 reads seen =
        /// 0, and the exchange returns 0, which ends the loop with target 1.
        /// </summary>
        private static void InterlockedMax(ref int target, int value)
        {
            int seen;
            while (value > (seen = target) && Interlocked.CompareExchange(ref target, value, seen) != seen)
            {
            }
        }

        [Fact]
        public void ValueStream_DeliversValuesThenConcludesOnClose()
        {
            var api = new ProgrammingInterface();
            var source = api.CreateValueStream<int>("levels");
            // Values provided before any listener exists become the snapshot {1, 2} passed to
            // ListenerAdded.
            source.ProvideValues(new[] { 1, 2 });

            Assert.True(api.TryGetValueStream<int>("levels", out var stream));
            var listener = new Listener();
            stream.AddListener(listener);
            source.ProvideValue(3);
            source.ProvideValues(new[] { 4, 5 });
            // Closing concludes every listener with StreamClosed and unregisters the name, so the
            // later lookup fails.
            source.Close();

            Assert.True(listener.Ended.Wait(30000));
            Assert.Equal(new[] { 1, 2 }, listener.Latest);
            Assert.Equal(new[] { 3, 4, 5 }, listener.Received);
            Assert.Equal(ValueStreamConclusion.StreamClosed, Assert.Single(listener.Conclusions));
            Assert.False(api.TryGetValueStream<int>("levels", out _));
        }

        [Fact]
        public void RemovedListener_ConcludesAndGetsNoMoreValues()
        {
            var source = new ValueStream<int>("levels", new int[0]);
            var listener = new Listener();
            var token = source.AddListener(listener);
            source.ProvideValue(1);

            ((IDisposable)token).Dispose();
            // Waiting for the conclusion first ensures value 2 is provided only after removal, so
            // its absence is meaningful.
            Assert.True(listener.Ended.Wait(30000));
            source.ProvideValue(2);
            source.Close();

            Assert.Equal(new[] { 1 }, listener.Received);
            Assert.Equal(ValueStreamConclusion.ListenerRemoved, Assert.Single(listener.Conclusions));
        }

        [Fact]
        public void FailingListener_ConcludesWithErrorWhileOthersKeepReceiving()
        {
            var source = new ValueStream<int>("levels", new int[0]);
            var failing = new Listener(throwOnValues: true);
            var healthy = new Listener();
            source.AddListener(failing);
            source.AddListener(healthy);

            source.ProvideValue(1);
            // The wait ensures the failure has been handled before value 2 is sent, so the healthy
            // listener's 1, 2 shows delivery carried on past the failure.
            Assert.True(failing.Ended.Wait(30000));
            source.ProvideValue(2);
            source.Close();

            Assert.True(healthy.Ended.Wait(30000));
            Assert.Equal(ValueStreamConclusion.ListenerError, Assert.Single(failing.Conclusions));
            Assert.Equal(new[] { 1, 2 }, healthy.Received);
            Assert.Equal(ValueStreamConclusion.StreamClosed, Assert.Single(healthy.Conclusions));
        }
    }
}
