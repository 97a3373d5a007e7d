/*
 * Plate identity and position, both strings, reused by several injection types.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.RunSourceData
{
    public class Plate
    {
        public string Identity { get ; set ; }
        public string Position { get ; set ; }
    }
}
