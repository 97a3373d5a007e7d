/*
 * Builds the English help texts for the server configuration fields and a troubleshooting
 * checklist for when the service fails. Each property rebuilds its string on every get from
 * literals, the shared server name and Environment.NewLine, so line breaks follow the running
 * platform. GeneralHelpText also pulls live values from other components: folder paths from
 * Folders, the database version from DatabaseContext, a license from SolratoLicense and an HTTPS
 * certificate paragraph from InsightServerHttpProtocol. Nothing is cached, and the server name is
 * the only state.
 */
using System;
using Solrato.Insight.Server.HttpPlugin;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.ProgramData;
using Solrato.Platform20.DAL.Data;
using System.Globalization;
using System.IO;


namespace Solrato.Insight.Server.Config
{
    public static class Tooltips
    {
        /// <summary>
        /// Inserted into the property texts on each get; GeneralHelpText spells the server name out
        /// literally instead.
        /// </summary>
        private static string ServerName = "Solrato Insight API Server";


        /// <summary>
        /// Three parts: the purpose, the 'localhost' hint, and after a blank line the two required
        /// licenses.
        /// </summary>
        public static string LicenseServer
        {
            get
            {
                // The license names come from SolratoLicense display names, so the tooltip
                // follows any change to those names.
                return "The license server used by the " + ServerName + "." + Environment.NewLine +
                       "If the license server is installed on this computer, enter 'localhost'." + Environment.NewLine + Environment.NewLine +
                       "A " + SolratoLicense.DataIntegration.DisplayName + " and a " + SolratoLicense.Base.DisplayName + " license must be available on the server.";
            }
        }


        /// <summary>
        /// The example connection string is a verbatim literal, so the single backslash in
        /// .\SQLEXPRESS stays as written; the Data Source bullet uses a regular literal where \\
        /// yields one backslash.
        /// </summary>
        public static string DatabaseConnection
        {
            get
            {
                return "The connection string to the database used by the " + ServerName + "." + Environment.NewLine + Environment.NewLine +
                       "Example for connecting to a local Solrato database:" + Environment.NewLine +
                       @"Data Source=.\SQLEXPRESS;Initial Catalog=Solrato Insight Database;MultipleActiveResultSets=True;Integrated Security=SSPI;Encrypt=True;TrustServerCertificate=True" + Environment.NewLine + Environment.NewLine +
                       "The most important settings to modify are:" + Environment.NewLine +
                       "• Data Source: The full name of the SQL Server Instance with the syntax 'ComputerName\\ShortInstanceName'" + Environment.NewLine +
                       "• Initial Catalog: The database in the SQL server instace to connect to.";
            }
        }


        /// <summary>
        /// Fixed text; no day count is inserted into it.
        /// </summary>
        public static string TokenValidDays
        {
            get
            {
                return "The maximum number of days an access token can be valid for.";
            }
        }


        /// <summary>
        /// The verbatim literal keeps the single backslash in 'MyDomain\Username'. The same three
        /// role names are repeated in GeneralHelpText, so a role change has to be made in both
        /// texts.
        /// </summary>
        public static string ServerUsername
        {
            get
            {
                return "The username of the user used to run the " + ServerName + "." + Environment.NewLine +
                       @"If the domain displayed below the text box does not match the domain of the intended user, enter the username in the form 'MyDomain\Username'" + Environment.NewLine + Environment.NewLine +
                       "The user must be allowed to log on as a service on this computer." + Environment.NewLine +
                       "Furthermore, the user must have at least the following roles assigned in the Solrato database:" + Environment.NewLine +
                       "• SolratoAPIServerRunner" + Environment.NewLine +
                       "• SolratoUsersReadOnly" + Environment.NewLine +
                       "• SolratoGxPreadOnly";
            }
        }


        public static string ServerUserPassword
        {
            get
            {
                return "The password of the user used to run the " + ServerName + ".";
            }
        }


        public static string HttpAddress
        {
            get
            {
                return "The base URL of the " + ServerName + "." + Environment.NewLine +
                       "It is strongly recommend configuring a HTTPS connection with an explicit port to avoid issues with other web solutions on the same server." + Environment.NewLine +
                       "Ensure that the port is not used by another application, and that any client can access the port through both the local and any network firewalls.";
            }
        }


        public static string ServerStatus
        {
            get
            {
                return "The current status of the service running the " + ServerName + ".";
            }
        }


        /// <summary>
        /// Returns one multi-line checklist covering folder rights, logon policies, log paths, port
        /// checks, database and license checks. isHttps only decides whether the certificate
        /// paragraph is added; port, when given, is written into both port bullets and passed to
        /// the certificate message.
        /// </summary>
        public static string GeneralHelpText(bool isHttps, int? port)
        {
            // For port 443 this gives "(443) ", so a bullet reads "Ensure the configured port
            // (443) is not used"; with null it is empty and the bullet reads "port is not used".
            // InvariantCulture keeps the digits independent of the user's culture.
            string typeHelpTextPart = (port.HasValue ? "(" + port.Value.ToString(CultureInfo.InvariantCulture) + ") " : "");

            // The log file paths below are combined onto this folder, while the write-access check
            // names Folders.Solrato().
            string logFolder = Folders.ApiServer();

            // The parentheses around the isHttps conditional are needed because + binds tighter
            // than ?:. The database version goes through string.Format, and the license bullet
            // inserts SolratoLicense.DataIntegration by string concatenation, so its text comes
            // from that value's ToString rather than DisplayName as in LicenseServer. The HTTP log
            // path nests one folder deeper than the main log: logFolder, then "Solrato Http REST
            // Protocol", then the file name.
            return "Please check the following:" + Environment.NewLine +
                   "• Ensure the service user has write access to the log folder \"" + Folders.Solrato() + "\"." + Environment.NewLine + Environment.NewLine +

                   "• In Local Security Policies, ensure the service user is" + Environment.NewLine +
                   "    - assigned policy \"Log on as a service\"." + Environment.NewLine +
                   "    - not assigned policy \"Deny log on as a service\"." + Environment.NewLine +
                   "    - assigned policy \"Log on locally\"." + Environment.NewLine +
                   "    - not assigned policy \"Deny log on locally\"." + Environment.NewLine + Environment.NewLine +

                   "• Review the Solrato Insight API Server log \"" + Path.Combine(logFolder, @"solrato_insight_api_server_log.log") + "\"." + Environment.NewLine +
                   "• Review the Solrato Insight API Server http log \"" + Path.Combine(logFolder, "Solrato Http REST Protocol", "solrato_insight_api_http_protocol_log.log") + "\"." + Environment.NewLine +
                   "• Review the Solrato Insight API Server evaluation log \"" + Folders.EvaluationSoftware("common.log") + "\"." + Environment.NewLine + Environment.NewLine +


                   "• Ensure the configured port " + typeHelpTextPart + "is not used by another program." + Environment.NewLine +
                   "• Ensure the configured port " + typeHelpTextPart + "is open (TCP - in/out) in the local firewall." + Environment.NewLine +
                   Environment.NewLine +
                   (isHttps ? InsightServerHttpProtocol.HttpsCertificateRecommendationMessage(typeHelpTextPart) + Environment.NewLine : "") +
                   "• Ensure the database can be accessed from this machine." + Environment.NewLine +
                   string.Format("• Ensure the database is updated to version {0}.", DatabaseContext.CurrentDatabaseVersion) + Environment.NewLine +
                   "• Ensure the service user is assigned at least the following roles in the database:" + Environment.NewLine +
                   "    - SolratoAPIServerRunner" + Environment.NewLine +
                   "    - SolratoUsersReadOnly" + Environment.NewLine +
                   "    - SolratoGxPreadOnly" + Environment.NewLine +
                   "  For security it is recommended to assign only the above roles." + Environment.NewLine +
                   "• Ensure the service user is not a sysadmin nor database owner." + Environment.NewLine + Environment.NewLine +


                   "• Ensure the license server can be accessed from this machine and has a " + SolratoLicense.DataIntegration + " license." + Environment.NewLine +
                   Environment.NewLine +
                   "See the \"Solrato Insight API Server Installation and Management Guide\" for more information." + Environment.NewLine + Environment.NewLine +
                   "If the problem persists, generate a System Report by clicking the 'System report' button and contact support.";
        }
    }
}
