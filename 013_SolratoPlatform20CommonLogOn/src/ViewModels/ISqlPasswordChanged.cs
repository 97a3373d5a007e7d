/*
 * Exposes a single parameterless Update call for implementers to react to.
 */
namespace Solrato.Platform20.Common.LogOn.ViewModels
{
    public interface ISqlPasswordChanged
    {
        void Update();
    }
}
