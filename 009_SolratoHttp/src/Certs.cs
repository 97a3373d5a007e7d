/*
 * Ties machine-wide registrations to an object's lifetime, and Dispose undoes them. Construction
 * either adds a certificate to a Windows store, or binds a certificate and reserves a URL through
 * HttpSystem. Each step opens its own store or HttpSystem instance, so nothing stays open between
 * construction and disposal. EphemeralHttpSettings accepts null for either part and skips that
 * part both when applying and when removing.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace Solrato.Http
{
    public sealed class EphemeralCertificate: IDisposable
    {
        public EphemeralCertificate(X509Certificate2 certificate, StoreLocation storeLocation = StoreLocation.LocalMachine, StoreName storeName = StoreName.My)
        {
            Certificate = certificate ?? throw new ArgumentNullException(nameof(certificate));
            Location = storeLocation;
            Name = storeName;

            // The store is opened by the same name and location saved above, so Dispose removes
            // the certificate from the place it was added.
            using (var store = new X509Store(storeName, storeLocation))
            {
                store.Open(OpenFlags.ReadWrite);
                store.Add(certificate);
                store.Close();
            }
        }

        private X509Certificate2 Certificate { get; }
        private StoreLocation Location { get; }
        private StoreName Name { get; }

        public void Dispose()
        {
            using (var store = new X509Store(Name, Location))
            {
                store.Open(OpenFlags.ReadWrite);
                store.Remove(Certificate);
                store.Close();
            }
        }
    }

    public sealed class EphemeralHttpSettings: IDisposable
    {
        public EphemeralHttpSettings(HttpCertificate certificate, UrlReservation reservation)
        {
            using (var httpSystem = new HttpSystem())
            {
                if (certificate != null)
                {
                    httpSystem.AddCertificate(certificate);
                }

                // If reserving the URL throws InvalidOperationException, the certificate binding
                // added just before is removed and the exception is rethrown. Other exception
                // types propagate without this rollback.
                try
                {
                    if (reservation != null)
                    {
                        httpSystem.ReserveUrl(reservation);
                    }
                }
                catch (InvalidOperationException)
                {
                    if (certificate != null)
                    {
                        httpSystem.RemoveCertificate(certificate.Endpoint);
                    }
                    throw;
                }
            }
            Certificate = certificate;
            Reservation = reservation;
        }

        HttpCertificate Certificate { get; }
        UrlReservation Reservation { get; }

        private bool _disposed = false;

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            // Set before the removal work, so a second Dispose call returns at once even if the
            // first one threw partway.
            _disposed = true;
            using (var httpSystem = new HttpSystem())
            {
                if (Certificate != null)
                {
                    httpSystem.RemoveCertificate(Certificate.Endpoint);
                }

                if (Reservation != null)
                {
                    httpSystem.RemoveUrlReservation(Reservation.Url);
                }
            }
        }
    }
}
