/*
 * Wraps controller work with per-request logging. Each call gets a process-wide sequence number
 * and logs the endpoint, caller IP and account, then logs completion or the exception before
 * rethrowing it. The IFunctionInvocator overload adapts an invocator into an async function that
 * starts the invocation and awaits its completion, then runs it through the same wrapper.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http.Controllers;
using Solrato.Automation.Api;
using Solrato.Insight.Server.ApiPlugin;

namespace Solrato.Insight.Server.HttpPlugin
{
    internal static class InvokeExtensions
    {
        private static long _requestId = 0;
        
        public static async Task<TOut> InvokeAndHandleErrors<Tin, TOut>(
            Func<Tin, Task<TOut>> function, 
            string endpointName, 
            HttpRequestMessage request, 
            HttpRequestContext context,
            Tin input,
            ILogger logger)
        {
            // Interlocked.Increment keeps ids unique across concurrent requests; the first request
            // gets id 1.
            var id = Interlocked.Increment(ref _requestId);
            var user = context.Principal.Identity.Name;
            // A missing account name or OWIN remote address is logged as <Unknown>.
            user ??= "<Unknown>";
            var ip = request.GetOwinContext()?.Request.RemoteIpAddress;
            ip ??= "<Unknown>";
            var requestDatum = $"Request {id} on endpoint '{endpointName}'";
            var requestMetaData = $" (IP: {ip} Account: {user})";
            logger.Log(requestDatum + requestMetaData, LogLevel.Info);
            try
            {
                var result = await function(input);
                logger.Log(requestDatum + " completed without exception", LogLevel.Info);
                return result;
            }
            catch (Exception e)
            {
                logger.Log(
                    requestDatum + " threw exception:" + Environment.NewLine + e,
                    LogLevel.Info);
                // Rethrows unchanged, so the caller still receives the original exception with its
                // stack trace.
                throw;
            }
        }

        public static async Task<TOut> InvokeAndHandleErrors<Tin, TOut>(
            this IFunctionInvocator<Tin, TOut> invocator, 
            HttpRequestMessage request, 
            HttpRequestContext context,
            Tin input,
            ILogger logger)
        {
            var function = DoAsyncInvocation(invocator);
            // The endpoint name in the log is the invocator's identifier name.
            return await InvokeAndHandleErrors(function, invocator.Identifier.Identifier.Name, request, context, input, logger);
        }

        private static Func<Tin, Task<TOut>> DoAsyncInvocation<Tin, TOut>(
            IFunctionInvocator<Tin, TOut> invocator)
        {
            return async input =>
            {
                var invocation = invocator.Invoke(input);
                // Result is read only after completion has been awaited.
                await invocation.WaitForCompletionAsync();
                return invocation.Result;
            };
        }
    }
}
