/*
 * Immutable snapshot of a URL's reservation and SSL bindings, built by GetHttpUrlConfiguration;
 * every argument is required.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Http
{
	public sealed class HttpUrlConfiguration
	{
		public HttpUrlConfiguration(Uri url, UrlReservationInfo reservation, IEnumerable<HttpSslConfiguration> certificates)
		{
			this.Url = url ?? throw new ArgumentNullException(nameof(url));
			this.Reservation = reservation ?? throw new ArgumentNullException(nameof(reservation));
			// Enumerated once into a list, so later changes to the source do not show; null is
			// rejected next.
			var certificateList = certificates?.ToList();
			this.SslCertificateSettings = certificateList ?? throw new ArgumentNullException(nameof(certificates));
		}

		public Uri Url { get; }

		public UrlReservationInfo Reservation { get; }

		public bool IsReserved => Reservation.IsReserved;

		public IReadOnlyList<HttpSslConfiguration> SslCertificateSettings { get; }
	}
}
