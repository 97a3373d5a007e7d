using System;

namespace Solrato.Http
{
	/// <summary>
	/// Contains the collection of information about an existing URL reservation.
	/// </summary>
	public sealed class UrlReservationInfo
	{
		public UrlReservationInfo(Uri url)
			: this(url, false, null)
		{
		}

		/// <summary>
		/// The security descriptor may be null, as it is for an unreserved URL.
		/// </summary>
		public UrlReservationInfo(Uri url, bool isReserved, string securityDescriptor)
		{
			this.Url = url ?? throw new ArgumentNullException(nameof(url));
			this.IsReserved = isReserved;
			this.SecurityDescriptor = securityDescriptor;
		}

		public Uri Url { get; }

		public bool IsReserved { get; }

		public string SecurityDescriptor { get; }
	}
}
