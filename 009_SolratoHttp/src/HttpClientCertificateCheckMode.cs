/*
 * Client certificate check modes; BuildSettings casts native DefaultCertCheckMode values into
 * this.
 */
namespace Solrato.Http
{
	public enum HttpClientCertificateCheckMode
	{
		Enabled = 0,

		NoRevocationCheck = 1,

		CachedRevocationCheck = 2,

		DefaultRevocationTimeIsUsed = 4,

		Disabled = 0x00010000
	}
}
