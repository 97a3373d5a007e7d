/*
 * Metadata value kinds, with Text as 0 and Number as 1 by implicit numbering.
 */
namespace Solrato.Platform20.Control.MethodRun.Metadata {
    public enum MetadataType {
        Text,
        Number,
    }
}
