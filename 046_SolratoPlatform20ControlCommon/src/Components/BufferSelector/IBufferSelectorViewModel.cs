/*
 * Exposes read-only buffer state: the configuration in use, the selected buffer, and whether
 * selecting is allowed.
 */
namespace Solrato.Platform20.Control.Common.Components.BufferSelector
{
    public interface IBufferSelectorViewModel
    {
        BufferSelectionConfiguration BufferSelectionConfiguration { get; }
        BufferSelection SelectedBuffer { get; }
        bool IsBufferSelectionAllowed { get; }
    }
}
