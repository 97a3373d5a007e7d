/*
 * Composes two two-way converters into one that maps TFromFirst to TTo through the intermediate
 * TFromSecond. The two directions run the steps in opposite order, and both inner converters are
 * fixed at construction.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Converters
{
    [SuppressMessage("Microsoft.Design", "CA1005:AvoidExcessiveParametersOnGenericTypes", Justification = "You tell me how I can do this in any other way")]
    public sealed class ChainedTwoWayConverter<TFromFirst, TFromSecond, TTo> : ITwoWayConverter<TFromFirst, TTo>
    {
        #region Methods 

        public TTo Convert(TFromFirst value)
        {
            // Forward direction: First turns the input into TFromSecond, then Second turns that
            // into TTo.
            return Second.Convert(First.Convert(value));
        }

        public TFromFirst Convert(TTo value)
        {
            // The reverse direction undoes the steps in opposite order, Second first and then
            // First.
            return First.Convert(Second.Convert(value));
        }

        #endregion

        #region Constructors 

        public ChainedTwoWayConverter(ITwoWayConverter<TFromFirst, TFromSecond> first, ITwoWayConverter<TFromSecond, TTo> second)
        {
            First = first ?? throw new ArgumentNullException(nameof(first));
            Second = second ?? throw new ArgumentNullException(nameof(second));
        }

        #endregion

        public ITwoWayConverter<TFromFirst, TFromSecond> First { get; }

        public ITwoWayConverter<TFromSecond, TTo> Second { get; }
    }
}
