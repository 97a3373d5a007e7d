/*
 * Wraps a named, machine-visible manual-reset event as a boolean flag that several processes can
 * share by name. Instances with the same name see one state: Set and Unset change it, IsSet reads
 * it without blocking, and the wait methods poll it until it changes or a token is cancelled.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;

namespace Solrato.Insight.Server.HttpPlugin
{
    /// <summary>
    /// Represents an <see cref="EventWaitHandle"/> with extended functionality for use with multiple <see cref="AppDomain"/>s.
    /// The <see cref="ManualResetEvent"/> is created with rights for the built-in <see cref="WellKnownSidType.BuiltinUsersSid"/>.
    /// </summary>
    internal sealed class InterProcessFlag : IDisposable
    {
        public InterProcessFlag(string name, bool initialState)
        {
            Name = name;
            // Grants the built-in Users group full control, so processes running as other ordinary
            // users can open and change the event.
            var rule = new EventWaitHandleAccessRule(
                new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null),
                EventWaitHandleRights.FullControl, AccessControlType.Allow);
            var securityHandle = new EventWaitHandleSecurity();
            securityHandle.AddAccessRule(rule);
            // If the name is already taken, this opens the existing event and ignores
            // initialState. The explicit Set below makes true take effect even then, while false
            // leaves an existing flag unchanged.
            WaitHandle = new EventWaitHandle(initialState, EventResetMode.ManualReset, name, out _, securityHandle);
            if (initialState)
            {
                WaitHandle!.Set();
            }
        }

#nullable enable
        private EventWaitHandle? WaitHandle { get; }
        public string Name { get; }
#nullable disable
        /// <summary>
        /// A zero timeout only tests the event, and because the event is manual-reset, testing it
        /// does not clear it.
        /// </summary>
        public bool IsSet => WaitHandle!.WaitOne(0);

        public void Set()
        {
            WaitHandle!.Set();
        }

        public void Unset()
        {
            WaitHandle!.Reset();
        }

        public async Task<bool> WaitForChange(bool initialState, TimeSpan timeout)
        {
            using var cancel = new CancellationTokenSource(timeout);
            return await TryWaitForChange(initialState, cancel.Token);
        }

        public async Task<bool> TryWaitForChange(bool initialState, CancellationToken cancellationToken)
        {
            // Polls every 40 ms and returns the changed value, or the current value once
            // cancellation is requested.
            while (true)
            {
                var newState = IsSet;
                if (cancellationToken.IsCancellationRequested ||
                    newState != initialState)
                {
                    return newState;
                }

                await Task.Delay(40, CancellationToken.None);
            }
        }

        public void Dispose()
        {
            WaitHandle?.Dispose();
        }
    }
}
