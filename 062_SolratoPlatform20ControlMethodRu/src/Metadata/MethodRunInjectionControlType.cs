/*
 * Control role of an injection: none, positive, negative or blank.
 */
namespace Solrato.Platform20.Control.MethodRun.Metadata {
    public enum MethodRunInjectionControlType {
        None,
        PositiveControl,
        NegativeControl,
        BlankControl,
    }
}
