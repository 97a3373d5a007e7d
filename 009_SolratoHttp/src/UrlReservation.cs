/*
 * Describes a reservation request for HttpSystem.ReserveUrl; url and user name are required.
 */
using System;

namespace Solrato.Http
{
	/// <summary>
	/// Contains the collection of information for adding a URL reservation.
	/// </summary>
	public sealed class UrlReservation
	{
		public static UrlReservation ForCurrentUser(Uri url, UrlReservationFlags flags)
		{
			// Builds the user name in domain\name form from the current process environment.
			return new UrlReservation(url, Environment.UserDomainName + "\\" + Environment.UserName, flags);
		}

		public UrlReservation(Uri url, string userName, UrlReservationFlags flags)
		{
			this.Url = url ?? throw new ArgumentNullException(nameof(url));
			this.UserName = userName ?? throw new ArgumentNullException(nameof(userName));
			this.Flags = flags;
		}

		public Uri Url { get; }

		public string UserName { get; }

		public UrlReservationFlags Flags { get; }
	}
}
