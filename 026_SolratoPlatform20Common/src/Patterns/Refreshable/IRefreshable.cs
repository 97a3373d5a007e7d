/*
 * Two refresh contracts: one without arguments, and one that is given a TData.
 */
namespace Solrato.Platform20.Common.Patterns.Refreshable
{
    public interface IRefreshable
    {
        void Refresh();
    }

    public interface IRefreshable<TData>
    {
        void Refresh(TData data);
    }
}
