using System;

namespace Solrato.Automation.Api
{
    /// <summary>
    /// The callers' side of the programming interface: looks up functions and value streams.
    /// </summary>
    public interface IProgrammingInterface
    {
        bool TryGetInvocator<TParameter, TResult>(Identifier identifier, out IFunctionInvocator<TParameter, TResult> invocator);

        bool TryGetValueStream<TValue>(Identifier identifier, out IValueStream<TValue> invocator);
    }

    /// <summary>
    /// The owners' side of the programming interface: registers functions and creates value streams.
    /// </summary>
    public interface IProgrammingInterfaceDeclarer
    {
        void RegisterFunctionHandler<TParameter, TResult>(Identifier identifier, Func<TParameter, TResult> function);

        IValueStreamSource<TValue> CreateValueStream<TValue>(Identifier identifier);
    }
}
