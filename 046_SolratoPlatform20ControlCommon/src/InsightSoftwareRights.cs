/*
 * Works out what the current session user may do by checking three named GxP roles and the user's
 * general GxP role flag.
 */
using Solrato.Platform20.Common.SecurityManagement;

namespace Solrato.Platform20.Control.Common
{
    public class InsightSoftwareRights
    {
        private readonly SessionUser _user;

        public InsightSoftwareRights(SessionUser securityHandler)
        {
            _user = securityHandler;
        }

        /// <summary>
        /// True for anyone who is not a GxP administrator, and for an administrator who also holds
        /// the developer or user role.
        /// </summary>
        public bool CanControlInstrument =>
            !_user.HasRole("SolratoGxPadministrator") ||
            _user.HasRole("SolratoGxPdeveloper") ||
            _user.HasRole("SolratoGxPuser");

        public bool IsGxpAdministratorAndNoOtherRole =>
            _user.HasRole("SolratoGxPadministrator") &&
            !_user.HasRole("SolratoGxPuser") &&
            !_user.HasRole("SolratoGxPdeveloper");

        private bool IsGxpUserAndNoOtherRole =>
            _user.HasRole("SolratoGxPuser") &&
            !_user.HasRole("SolratoGxPadministrator") &&
            !_user.HasRole("SolratoGxPdeveloper");

        public bool CanOpenRegulatedRunsInEval => _user.HasGxPRole && !IsGxpAdministratorAndNoOtherRole;

        /// <summary>
        /// Run evaluation is open to users without a GxP role and to GxP developers.
        /// </summary>
        public bool CanOpenRunsInEval => !_user.HasGxPRole || _user.HasRole("SolratoGxPdeveloper");

        public bool CanOpenRegulatedProcedureMethod => _user.HasGxPRole;

        /// <summary>
        /// Everyone can open normal methods except a user whose only one of the three roles is GxP
        /// user; a user with none of them qualifies.
        /// </summary>
        public bool CanOpenNormalMethods => !IsGxpUserAndNoOtherRole;
    }
}
