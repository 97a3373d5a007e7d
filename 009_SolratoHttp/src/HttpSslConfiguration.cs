using System;
using System.Security.Cryptography.X509Certificates;

namespace Solrato.Http
{
    /// <summary>
    /// Controls the checks to be performed on client certificates when accepting incoming connections via HTTPS.
    /// </summary>
    public readonly struct ClientCertificateCheckSettings
    {
        /// <summary>
        /// Used when HTTPS connections are used, but no client certificates are checked.
        /// </summary>
        public static ClientCertificateCheckSettings Disabled { get; } = new ClientCertificateCheckSettings(HttpClientCertificateCheckMode.Disabled, TimeSpan.Zero, TimeSpan.Zero);

        /// <summary>
        /// Constructs a client certificate checking policy.
        /// </summary>
        /// <param name="mode">The type of client certificate checks to perform.</param>
        /// <param name="revocationCheckInterval">Timeout used when checking for certificate revocation. A value of zero means use the Windows default time-out value.</param>
        /// <param name="urlRetrievalTimeout">Timeout used when checking for trust lists. A value of zero means that the pertinent cryptographic defaults are used.</param>
        public ClientCertificateCheckSettings(HttpClientCertificateCheckMode mode, TimeSpan revocationCheckInterval, TimeSpan urlRetrievalTimeout)
        {
            Mode = mode;
            // Zero is allowed and means the system default; only negative spans are rejected.
            RevocationCheckInterval = AssertTimeNonNegative(revocationCheckInterval, nameof(revocationCheckInterval));
            UrlRetrievalTimeout = AssertTimeNonNegative(urlRetrievalTimeout, nameof(urlRetrievalTimeout));
        }


        /// <summary>
        /// The type of client certificate checks to perform.
        /// </summary>
        public HttpClientCertificateCheckMode Mode { get; }

        /// <summary>
        /// Indicates the amount of time that this system tries to retrieve a valid revocation. A value of zero means use the Windows default time-out value.
        /// </summary>
        public TimeSpan RevocationCheckInterval { get; }

        /// <summary>
        /// Indicates the amount of time that the system tries to download certificate trust lists or certificate revocation lists.
        /// A value of zero means that the pertinent cryptographic defaults are used,
        /// for example, the CertRetrievalTimeout value defined in the local security policy.
        /// </summary>
        public TimeSpan UrlRetrievalTimeout { get; }


        /// <summary>
        /// Returns its argument so it can be used inline in assignments.
        /// </summary>
        private static TimeSpan AssertTimeNonNegative(TimeSpan time, string parameterName)
        {
            if (time < TimeSpan.Zero)
            {
                throw new ArgumentOutOfRangeException(parameterName, $"{parameterName} must be non-negative");
            }
            return time;
        }
    }


    /// <summary>
    /// Describes what certificate trust list to use when interacting as the server with the http.sys driver.
    /// </summary>
    public readonly struct CertificateTrustListDefinition
    {
        /// <summary>
        /// No certificate trust list is used.
        /// </summary>
        public static CertificateTrustListDefinition Undefined { get; } = new CertificateTrustListDefinition(null, null);


        /// <summary>
        /// Constructs a new certificate trust list definition.
        /// </summary>
        /// <param name="identifier">The identifier of this certificate trust list in the HTTP layer.</param>
        /// <param name="storeName">The Windows certificate store name to look up the CTL in.</param>
        /// <exception cref="ArgumentException">If identifier is defined but not storeName.</exception>
        public CertificateTrustListDefinition(string identifier, string storeName)
        {
            // A store name without an identifier is accepted, and IsDefined stays false.
            if (identifier != null && storeName == null)
            {
                throw new ArgumentException($"CTL store name must be specified if CTL Identifier is specified");
            }

            Identifier = identifier;
            StoreName = storeName;
        }

        /// <summary>
        /// The identifier of the certificate trust list that the HTTP layer is to use when authorizing client certificates for incoming requests.
        /// </summary>
        public string Identifier { get; }

        /// <summary>
        /// The name of the certificate store that contains the certificate trust list to use when authorizing client certificates for incoming requests.
        /// </summary>
        public string StoreName { get; }

        /// <summary>
        /// Indicates whether a valid certificate trust list is defined.
        /// </summary>
        public bool IsDefined => Identifier != null;
    }


    /// <summary>
    /// Define SSL configuration for this server instance.
    /// </summary>
    public sealed class HttpSslConfiguration
    {
        /// <summary>
        /// Constructs a new HTTP SSL configuration.
        /// </summary>
        /// <param name="certificate">Server certificate.</param>
        /// <param name="applicationId">System-generated application ID passed to the driver to associate with the URI.</param>
        /// <param name="clientCertificateCheckSettings">Settings for the Client Certificate check.</param>
        /// <param name="certificateTrustList">Certificate trust list to use for client certificates.</param>
        /// <param name="flags">Flags</param>
        public HttpSslConfiguration(X509Certificate certificate,
                                    Guid applicationId,
                                    ClientCertificateCheckSettings clientCertificateCheckSettings,
                                    CertificateTrustListDefinition certificateTrustList,
                                    HttpSslFlags flags)
        {
            // The remaining arguments are structs or a Guid and need no null check; Guid.Empty is
            // accepted as is.
            Certificate = certificate ?? throw new ArgumentNullException(nameof(certificate));
            ApplicationId = applicationId;
            ClientCertificateCheckSettings = clientCertificateCheckSettings;
            CertificateTrustList = certificateTrustList;
            Flags = flags;
        }

        /// <summary>
        /// Server certificate used to verify the identity and secure communication between a client and server.
        /// </summary>
        public X509Certificate Certificate { get; }

        /// <summary>
        /// Identifies the application associated with this URI.
        /// </summary>
        public Guid ApplicationId { get; }

        /// <summary>
        /// Client certificate test criteria.
        /// </summary>
        public ClientCertificateCheckSettings ClientCertificateCheckSettings { get; }

        /// <summary>
        /// Certificate trust list to use for client certificates. If this isn't defined, then no certificate revocation trust checks are held.
        /// </summary>
        public CertificateTrustListDefinition CertificateTrustList { get; }

        /// <summary>
        /// Additional Kernel SSL flags to use with the server certificate. These are documented in the Debugability section of https://technet.microsoft.com/en-us/library/Dd362976%28v=WS.11%29.aspx.
        /// </summary>
        public HttpSslFlags Flags { get; }
    }
}
