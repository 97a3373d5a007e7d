using System;
using System.Globalization;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.DAL.Entity.Models;


namespace Solrato.Platform20.Common.AssayManagement.Interfaces
{
    /// <summary>
    /// This is a user-friendly version of an electronic signature.
    /// 
    /// It holds display properties like the user's full name and a formatted signature date, which makes it 
    /// suitable for direct use in UI components.
    /// </summary>
    public class AppliedSignature
    {
        /// <summary>
        ///  Purpose needed for signature.
        /// </summary>
        public string Purpose { get; set; }
        /// <summary>
        /// Optional comment.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Optional decision.
        /// </summary>
        public string Decision { get; set; }

        /// <summary>
        /// Date signed.
        /// </summary>
        public DateTimeOffset SignatureDate { get; set; }

        /// <summary>
        /// Formatted signature date for display purpose
        /// </summary>
        public string DateSignature 
        {
            // Computed on every read from SignatureDate, so it has no setter and always reflects
            // the current value. It changes if SignatureDate is reassigned.
            get
            {
                // Uses the current UI culture rather than an invariant one, so the same signature
                // can display differently on machines with different regional settings.
                return Formatter.FormatDate(this.SignatureDate, CultureInfo.CurrentCulture);
            }
        }
        
        /// <summary>
        /// Full name of the user who signed
        /// </summary>
        public string SignedByUserFullName { get; set; }

        /// <summary>
        /// User name associated with applied signature
        /// </summary>
        public string SignedByUserIdentityName { get; set; }
    }
}
