/*
 * Bit flags for an SSL binding; BuildSettings casts the native DefaultFlags into this type, so
 * several flags can combine.
 */
using System;

namespace Solrato.Http
{
	[Flags]
	public enum HttpSslFlags
	{
		None = 0,
		UseActiveDirectoryCertificateMappingRules = 0x00000001,
		NegotiateClientCertificate = 0x00000002,
		NoRawFilter = 0x00000004,
		RejectConnections = 0x00000008,
		DisableHttp2 = 0x00000010,
		DisableQuic = 0x00000020,
		DisableTLS13 = 0x00000040,
		DisableOcspStapling = 0x00000080
	}
}
