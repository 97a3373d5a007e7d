/*
 * ReserveUrl options: DenyListen adds listen=no and AllowDelegation adds delegate=yes.
 */
namespace Solrato.Http
{
	public enum UrlReservationFlags
	{
		None,
		DenyListen = 1,
		AllowDelegation = 2
	}
}
