/*
 * Checks that the action gate is released when an action throws: the exception must reach the
 * caller, and a second action must still run within five seconds.
 */
using System;
using System.Threading.Tasks;
using LormeLia;
using Xunit;

namespace Solrato.Tests.InstrumentCommunication
{
    public class LormeLiaTests
    {
        [Fact]
        public async Task BrowserActionGateIsReleasedWhenAnActionFails()
        {
            using (var gate = new AwaitableEventHandle(true))
            {
                await Assert.ThrowsAsync<InvalidOperationException>(() => gate.AquireRunRelease(() => throw new InvalidOperationException()));

                var ran = false;
                var next = gate.AquireRunRelease(() => { ran = true; return Task.CompletedTask; });
                Assert.Same(next, await Task.WhenAny(next, Task.Delay(5000)));
                Assert.True(ran);
            }
        }
    }
}
