/*
 * Fixed-page help context for GxP pages. The content type is always GxP, and the page name comes
 * from HelpConverter using only the stored page.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Common.Help
{
    public class GxPHelpContext : IHelpContext
    {
        private HelpPages _helpPage;

        public GxPHelpContext(HelpPages helpPage)
        {
            _helpPage = helpPage;

        }

        /// <summary>
        /// helpType is not passed on, so the returned name does not vary with the requested type.
        /// </summary>
        public string HelpPageName(HelpContentType helpType) { return HelpConverter.GetPageName(_helpPage); }

        public HelpPages HelpPage => _helpPage;

        /// <summary>
        /// Fixed value; no constructor can change it.
        /// </summary>
        public HelpContentType HelpType => HelpContentType.GxP;

        /// <summary>
        /// List of Help Pages that accept GxP type only
        /// </summary>
        public static List<HelpPages> AcceptedHelpPages => new List<HelpPages>
        {
            HelpPages.GxPAuditTrail,
            HelpPages.GxPManageProceduresGeneral,
            HelpPages.GxPManageProceduresRevisionHistory,
            HelpPages.GxPNewProcedureId,
            HelpPages.GxPProcedureStartId,
            HelpPages.GxPReviseGxpProcedureId,
            HelpPages.GxPSignatures,
            HelpPages.GxPSignatureSettings,
            HelpPages.GxPUsers,
            HelpPages.GxPVersionHistory
        };
    }
}
