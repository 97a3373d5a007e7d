using System.Threading;
using Solrato.Automation.Api;
using Solrato.Automation.Framework;

namespace Solrato.Insight.Server
{
    /// <summary>
    /// Helpers for building function invocators whose result is fixed at creation, independent of
    /// the input.
    /// </summary>
    internal static class Extensions
    {
        private static volatile int _funcId = 1;

        /// <summary>
        /// Creates an IFunctionInvocator which will execute a given function returning a constant value.
        /// </summary>
        /// <typeparam name="TIn">The input to the function</typeparam>
        /// <typeparam name="TOut">The result of the function, provided as a constant response</typeparam>
        /// <param name="response">The result the function will return</param>
        /// <returns>A function invokator, for use with external calls (e.g. via a solrato client)</returns>
        public static IFunctionInvocator<TIn, TOut> ConstantInvocator<TIn, TOut>(TOut response)
        {
            var id = new Identifier($"Fake{Interlocked.Increment(ref _funcId)}");
            // Interlocked.Increment gives each invocator a distinct identifier, even when several
            // are created concurrently; the input argument is ignored.
            return new FunctionInvoker<TIn, TOut>(new Identifier($"Fake{Interlocked.Increment(ref _funcId)}"), _ => response);
        }

    }
}
