/*
 * Immutable pair of a display text and an untyped details object for one result.
 */
namespace Solrato.Platform20.Common.ActionHistory.Interfaces
{
    public class ResultDetails
    {
        public string Text { get; }
        public object Details { get; }

        public ResultDetails(string text, object details)
        {
            Text = text;
            Details = details;
        }
    }
}
