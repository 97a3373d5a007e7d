/*
 * Provides Chain, a fluent way to compose converters: a string-to-int converter chained with an
 * int-to-X one yields string-to-X.
 */
namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Converters
{
    public static class TwoWayConverter
    {
        public static ITwoWayConverter<TFromFirst, TTo> Chain<TFromFirst, TFromSecond, TTo>(this ITwoWayConverter<TFromFirst, TFromSecond> converter, ITwoWayConverter<TFromSecond, TTo> next)
        {
            return new ChainedTwoWayConverter<TFromFirst, TFromSecond, TTo>(converter, next);
        }
    }
}
