/*
 * Builds a two-way converter from a pair of delegates, one per direction, so one-off conversions
 * need no dedicated class.
 */
using System;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Converters
{
    public class DelegateTwoWayConverter<TFrom, TTo> : ITwoWayConverter<TFrom, TTo>
    {
        #region Methods 

        public TTo Convert(TFrom value)
        {
            // The input goes straight to the delegate, which decides how null input and exceptions
            // are handled.
            return _convertAToB.Invoke(value);
        }

        public TFrom Convert(TTo value)
        {
            return _convertBToA.Invoke(value);
        }

        #endregion

        #region Constructors 

        public DelegateTwoWayConverter(Func<TFrom, TTo> convertAToB, Func<TTo, TFrom> convertBToA)
        {
            // Both delegates are required, so a null one throws at construction rather than on
            // first use.
            _convertAToB = convertAToB ?? throw new System.ArgumentNullException(nameof(convertAToB));
            _convertBToA = convertBToA ?? throw new System.ArgumentNullException(nameof(convertBToA));
        }

        #endregion

        #region Private Members 

        private readonly Func<TFrom, TTo> _convertAToB;
        private readonly Func<TTo, TFrom> _convertBToA;

        #endregion
    }
}
