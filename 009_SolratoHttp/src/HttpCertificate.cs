/*
 * Immutable pairing of an IP endpoint with the X509 certificate and application ID to bind there.
 * EphemeralHttpSettings hands it to HttpSystem and later removes the binding by Endpoint alone.
 */
using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace Solrato.Http
{
    public sealed class HttpCertificate
    {
        public HttpCertificate(IPEndPoint endpoint, X509Certificate2 certificate, Guid applicationId)
        {
            Endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
            Certificate = certificate ?? throw new ArgumentNullException(nameof(certificate));
            ApplicationId = applicationId;
        }

        public IPEndPoint Endpoint { get; }
        public X509Certificate2 Certificate { get; }
        public Guid ApplicationId { get; }
    }
}
