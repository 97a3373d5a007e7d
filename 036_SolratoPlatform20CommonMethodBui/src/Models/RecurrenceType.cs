/*
 * How a child step recurs. The run summary writes recurrence text only for Every and Distribute.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public enum RecurrenceType
    {
        None,
        Every,
        Distribute
    }
}
