/*
 * Enum with two values that tell concurrency exceptions apart from SQL exceptions.
 */
namespace Solrato.Platform20.Common.Resources.Exceptions
{
    public enum ExceptionType
    {
        ConcurrencyException,
        SqlException
    }
}
