using System;
using System.Configuration;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Solrato.Platform20.Common.Formatting;

namespace Solrato.Platform20.Common.SecurityManagement.Models
{
    /// <summary>
    /// A DTO class that contains all settings necessary to create a <see cref="System.Data.SqlClient.SqlConnection"/>.
    /// </summary>
    /// <remarks>
    /// <para>
    /// <see cref="DatabaseConnectionSettings"/> contains a common subgroup of the settings that can be given as a
    /// ConnectionString in .NET, but is restricted to use for SQL Server and the "System.Data.SqlClient" ADO provider.
    /// </para>
    /// <para>
    /// Any objects that are <see cref="IDisposable"/>, which include all classes that inherit from
    /// <see cref="DbConnection"/>, must be explicitly disposed. This is a known issue with the classes in the
    /// <see cref="System.Data"/> namespace and their subclasses. You should use a using-block
    /// and let the <see cref="IDisposable.Dispose()" /> method do its job.
    /// Alternatively, you can call the <see cref="IDisposable.Dispose()" /> method explicitly. Only then we can operate with
    /// system and engine resources in an efficient manner.
    /// </para>
    /// </remarks>
    public class DatabaseConnectionSettings : IEquatable<DatabaseConnectionSettings>
    {
        /// <summary>
        /// Provider name passed on to ConnectionStringSettings.
        /// </summary>
        public const string SqlClientProvider = "System.Data.SqlClient";
        // NOTE: Since we ask SQL Server to encrypt communication between itself and the amplification software,
        // we should also tell the client side measures that it should expect the server to use encryption.
        // Failing to do so will result in the following error message:
        // "A connection was successfully established with the server, but then an error occurred during the pre-login handshake.
        //  (provider: TCP Provider, error: 0 - The certificate chain was issued by an authority that is not trusted.)"
        public const string DefaultWindowsAuthenticationAdditionalConnectionSettings = "Integrated Security=true;MultipleActiveResultSets=True;Encrypt=True;TrustServerCertificate=True;";
        /// <summary>
        /// Same as the Windows default except for Integrated Security=false. This makes the User id
        /// and Password that are prepended when building the connection string take effect.
        /// </summary>
        public const string DefaultSqlAuthenticationAdditionalConnectionSettings = "Integrated Security=false;MultipleActiveResultSets=True;Encrypt=True;TrustServerCertificate=True;";
        /// <summary>
        /// Each part starts at the beginning of the string or after a ';'. Group 1 is the key up to
        /// '=', and group 2 is the value up to the next ';'.
        /// </summary>
        private static Regex ConnectionStringPartRegex { get; } = new Regex(@"(?:^|;)\s*([^=]*)=\s*([^;]*)", RegexOptions.Compiled);

        /// <summary>
        /// Creates a new Database Connection Settings object using the given DatabaseAuthenticationType's default additional parameters.
        /// </summary>
        /// <param name="alias">A descriptive name of the Database Connection Settings.</param>
        /// <param name="serverName">The network address of the SQL server that contains the database to be accessed.</param>
        /// <param name="databaseName">The name of the database to be accessed at the given server.</param>
        /// <param name="provider">The ADO.NET Provider to be used.</param>
        /// <param name="authenticationType">The type of authentication.</param>
        public DatabaseConnectionSettings(string alias, string serverName, string databaseName, string provider, DatabaseAuthenticationType authenticationType)
            : this(alias, serverName, databaseName, provider,
                authenticationType == DatabaseAuthenticationType.SqlAuthentication ? DefaultSqlAuthenticationAdditionalConnectionSettings : DefaultWindowsAuthenticationAdditionalConnectionSettings,
                authenticationType) {}

        /// <summary>
        /// A null database name becomes empty, which means no Initial Catalog; the other strings
        /// are required. The authentication type is not checked here, and an unknown value only
        /// throws when a connection string is built.
        /// </summary>
        public DatabaseConnectionSettings(string alias, string serverName, string databaseName, string providerName, string additionalParameters, DatabaseAuthenticationType authenticationType)
        {
            AuthenticationType = authenticationType;
            Alias = alias ?? throw new ArgumentNullException(nameof(alias));
            ServerName = serverName ?? throw new ArgumentNullException(nameof(serverName));
            DatabaseName = databaseName ?? "";
            ProviderName = providerName ?? throw new ArgumentNullException(nameof(providerName));
            AdditionalParameters = additionalParameters ?? throw new ArgumentNullException(nameof(additionalParameters));
        }

        /// <summary>
        /// Valid only when neither name contains ';', since that would add extra connection-string
        /// keywords. A null name counts as invalid.
        /// </summary>
        public bool IsValid => !(ServerName?.Contains(';') ?? true) &&
                                !(DatabaseName?.Contains(';') ?? true);

        public string Alias { get; }

        public string ServerName { get; }

        public string DatabaseName { get; }

        public string ProviderName { get; }

        public DatabaseAuthenticationType AuthenticationType { get; }

        public string AdditionalParameters { get; }

        /// <summary>
        /// For server "srv" and database "db" this gives "Data Source=srv;Initial Catalog=db;"
        /// followed by the additional parameters. An empty database name leaves out the catalog
        /// part. IsValid is not checked here.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2100:ReviewSqlQueriesForSecurityVulnerabilities", Justification = "Input is white listed, mitigated by server policy.")]
        public string ConnectionString => "Data Source=" + ServerName + ";" +
                                          (string.IsNullOrEmpty(DatabaseName) ? "" : "Initial Catalog=" + DatabaseName + ";") +
                                          AdditionalParameters;


        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "There is no risk for leaking resources since ConnectionStringSettings is not disposable.")]
        public ConnectionStringSettings BuildConnectionStringSettingsWithCredentials(UserCredentials credentials)
        {
            // Checked first so that a ';' in the server or database name never reaches a built
            // connection string.
            if (!IsValid)
            {
                throw new InvalidOperationException("Cannot build a connection string since this Database Connection Settings object is invalid.");
            }

            string soughtConnectionString;

            // Windows authentication ignores the credentials entirely; only SQL authentication
            // embeds them.
            switch (AuthenticationType)
            {
            case DatabaseAuthenticationType.WindowsAuthentication:
                soughtConnectionString = ConnectionString;
                break;
            case DatabaseAuthenticationType.SqlAuthentication:
                // An empty user name or empty password is rejected before any text is built.
                if (!credentials.IsPossiblyValid)
                {
                    throw new ArgumentException("If SQL authentication is used, you must provide credentials.");
                }
                // Single quotes are doubled so a quote stays inside the quoted value, for example
                // O'x becomes 'O''x'. These keywords come first, so the same keyword in
                // AdditionalParameters would override them, because later keywords win in
                // SqlClient connection strings.
                soughtConnectionString = "User id='" + credentials.UserName.Replace("'", "''") + "';" +
                                         "Password='" + credentials.CleartextPassword.Replace("'", "''") + "';" +
                                         ConnectionString;
                break;
            default:
                throw new ArgumentOutOfRangeException(
                    FormattableString.Invariant($"Could not process the given DatabaseAuthenticationType {AuthenticationType}."));
            }

            // The alias becomes the name of the ConnectionStringSettings.
            return new ConnectionStringSettings(Alias, soughtConnectionString, ProviderName);
        }

        /// <summary>
        /// Converts a ConnectionString settings object to a DatabaseConnectionSettings object using RegEx to retrieve connection settings.
        /// </summary>
        /// <param name="alias"></param>
        /// <param name="provider"></param>
        /// <param name="authenticationType"></param>
        /// <param name="fullConnectionString">The ConnectionString to convert.</param>
        /// <returns></returns>
        /// <seealso href="https://www.connectionstrings.com/sql-server">connectionstrings.com</seealso>
        public static DatabaseConnectionSettings FromConnectionString(string alias, string provider, DatabaseAuthenticationType authenticationType, string fullConnectionString)
        {
            // Server and database keywords are pulled out; every other pair is copied into the
            // additional parameters. A later occurrence of a keyword overwrites an earlier one. If
            // no server keyword is present, serverName stays null and the constructor throws
            // ArgumentNullException.
            var matches = ConnectionStringPartRegex.Matches(fullConnectionString);
            var candidateAdditionalParameters = new StringBuilder();
            string serverName = null;
            string databaseName = null;
            foreach (Match match in matches)
            {
                var key = match.Groups[1].Value.Trim();
                var value = match.Groups[2].Value.Trim();
                // Upper-invariant comparison, so "server", "Server" and "SERVER" all match.
                switch (key.ToUpperInvariant())
                {
                    case "DATA SOURCE":
                    case "SERVER":
                    case "ADDRESS":
                    case "ADDR":
                    case "NETWORK ADDRESS":
                        serverName = value;
                        break;
                    case "INITIAL CATALOG":
                    case "DATABASE":
                        databaseName = value;
                        break;
                    default:
                        // For "Server=s;Database=d;Encrypt=True" the result is server "s",
                        // database "d" and additional parameters "Encrypt=True;".
                        candidateAdditionalParameters.Append(key + "=" + value + ";");
                        break;
                }
            }

            return new DatabaseConnectionSettings(alias, serverName, databaseName, provider, candidateAdditionalParameters.ToString().Trim(), authenticationType);
        }

        public bool Equals(DatabaseConnectionSettings other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Ordinal comparison of all six values. Keep this in step with GetHashCode.
            return  string.Equals(Alias, other.Alias) &&
                    string.Equals(ServerName, other.ServerName) &&
                    string.Equals(DatabaseName, other.DatabaseName) &&
                    string.Equals(ProviderName, other.ProviderName) &&
                    AuthenticationType == other.AuthenticationType &&
                    string.Equals(AdditionalParameters, other.AdditionalParameters);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return Equals((DatabaseConnectionSettings) obj);
        }

        public override int GetHashCode()
        {
            // Overflow from the 397 multiplier is intended, so the arithmetic is unchecked.
            unchecked
            {
                var hashCode = Alias != null ? Alias.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (ServerName != null ? ServerName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (DatabaseName != null ? DatabaseName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ProviderName != null ? ProviderName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int) AuthenticationType;
                hashCode = (hashCode * 397) ^ (AdditionalParameters != null ? AdditionalParameters.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
