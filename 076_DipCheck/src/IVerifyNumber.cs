/*
 * Declares one yes-or-no check of whether an integer is selected.
 */
#pragma warning disable 1591

namespace DipCheck
{
    [System.CLSCompliant(false)]
    public partial interface IVerifyNumber
    {
        #region Methods

        bool IsSelectedNumber(int number)
        ;

        #endregion
    }
}
