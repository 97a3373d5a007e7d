/*
 * Caps how many requests pass down the OWIN pipeline at once, answering any request beyond the
 * limit with status 429 instead of invoking the next component.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Owin;
using ILogger = Solrato.Insight.Server.ApiPlugin.ILogger;
using LogLevel = Solrato.Insight.Server.ApiPlugin.LogLevel;

namespace Solrato.Insight.Server.HttpPlugin
{
    public class MaxConccurrentMiddleware : OwinMiddleware
    {
        public MaxConccurrentMiddleware(OwinMiddleware next, int maxConcurrentRequests, ILogger logger) : base(next)
        {
            this.maxConcurrentRequests = maxConcurrentRequests;
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        private ILogger Logger { get; }
        private readonly int maxConcurrentRequests;
        private int currentRequestCount;

        public override async Task Invoke(IOwinContext context)
        {
            try
            {
                // The increment runs on every call and the finally always decrements, so rejected
                // requests release their slot too. Example with a limit of 20: while 20 requests
                // are running, the next one raises the count to 21 and is rejected.
                if (System.Threading.Interlocked.Increment(ref this.currentRequestCount) > maxConcurrentRequests)
                {
                    Logger.Log($"Too many concurrent requests sent to server, maximum limit {maxConcurrentRequests} exceeded. The request will be ignored.", LogLevel.Info);
                    var response = context.Response;
                    // The status is applied just before the headers go out, replacing the default
                    // 200.
                    response.OnSendingHeaders(state =>
                        {
                            ((OwinResponse)state).StatusCode = 429;
                        },
                        response);
                }
                else
                {
                    await this.Next.Invoke(context);
                }
            }
            finally
            {
                System.Threading.Interlocked.Decrement(ref this.currentRequestCount);
            }
        }
    }
}
