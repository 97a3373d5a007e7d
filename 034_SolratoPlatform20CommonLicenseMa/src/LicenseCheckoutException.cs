/*
 * An exception that carries a checkout error category and a message meant for the user. Callers
 * such as LicenseCheckouter read CheckoutErrorMessage instead of the base Message.
 */
using System;

namespace Solrato.Platform20.Common.LicenseManager {
    public class LicenseCheckoutException : Exception {
        /// <summary>
        /// Only the base parameterless constructor runs, so Message keeps its default text and
        /// InnerException stays null.
        /// </summary>
        public LicenseCheckoutException(CheckoutExceptionError checkoutError, string checkoutErrorMessage) {
            CheckoutError = checkoutError;
            CheckoutErrorMessage = checkoutErrorMessage;
        }

        public string CheckoutErrorMessage { get; }

        public CheckoutExceptionError CheckoutError { get; }
    }
}
