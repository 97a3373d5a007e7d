/*
 * Single-method source that hands out a TData through GetData.
 */
namespace Solrato.Platform20.Common.Patterns.Provider
{
    public interface IProvider<TData>
    {
        TData GetData();
    }
}
