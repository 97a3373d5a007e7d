/*
 * Byte order choice: LittleEndian (0) or BigEndian (1).
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters
{
    public enum EndianType
    {
        LittleEndian,
        BigEndian
    }
}
