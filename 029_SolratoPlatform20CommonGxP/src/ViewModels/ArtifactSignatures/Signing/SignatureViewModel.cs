/*
 * Flattens one signature into display strings, built from either of two source types. The
 * SignatureModelBase constructor formats the date with Formatter.FormatDate and turns the decision
 * into text with ToString. The AppliedSignature constructor copies the strings as they come. Both
 * wrap the signer's identity name in parentheses to show beside the full name, so "abc" becomes
 * "(abc)".
 */
using System;
using System.Globalization;
using Solrato.Platform20.Common.AssayManagement.Interfaces;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.SignatureModels;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Common.GxP.ViewModels.ArtifactSignatures.Signing
{
    public class SignatureViewModel : PropertyChangedNotifier
    {
        public SignatureViewModel(SignatureModelBase signatureModel)
        {
            Purpose = signatureModel.Purpose;
            Comment = signatureModel.Comment;
            Decision = signatureModel.Decision.ToString();
            SignatureDate = Formatter.FormatDate(signatureModel.SignatureDate);
            SignedByUserFullName = signatureModel.SignedByUser.FullName;
            SignedByUserIdentity = "(" + signatureModel.SignedByUser.IdentityName + ")";
        }

        public SignatureViewModel(AppliedSignature signatureModel)
        {
            Purpose = signatureModel.Purpose;
            Comment = signatureModel.Comment;
            Decision = signatureModel.Decision;
            SignatureDate = signatureModel.DateSignature;
            SignedByUserFullName = signatureModel.SignedByUserFullName;
            SignedByUserIdentity = "(" + signatureModel.SignedByUserIdentityName + ")";
        }

        /// <summary>
        /// These setters are public, so callers can overwrite the copied values after construction.
        /// </summary>
        public string Purpose { get;  set; }
        public string Comment { get;  set; }
        public string Decision { get;  set; }

        public static DateTimeOffset DateSignature { get;  }

        public string SignatureDate { get;  } = Formatter.FormatDate(DateSignature, CultureInfo.CurrentCulture);

        public string SignedByUserFullName { get;  set; }

        public string SignedByUserIdentity { get;  set; }
    }
}
