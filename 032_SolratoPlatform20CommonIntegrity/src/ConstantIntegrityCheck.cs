/*
 * Implements an integrity check with a fixed outcome: VerifyIntegrity returns the Boolean given to
 * the constructor and inspects nothing.
 */
using System;

namespace Solrato.Platform20.Common.Integrity
{
    public sealed class ConstantIntegrityCheck : IIntegrityCheck
    {
        public ConstantIntegrityCheck(Boolean result)
        {
            Result = result;
        }

        private Boolean Result { get; }

        #region Implementation of IIntegrityCheck

        public Boolean VerifyIntegrity()
        {
            return Result;
        }

        #endregion
    }
}
