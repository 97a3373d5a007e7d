/*
 * Creates EO-backed documents; its static constructor registers the EO.Pdf license and warms up
 * the library once, before the first document is made.
 */
using System;
using PdfExporter.API;
using System.IO;

namespace PdfExporter.EOImplementation
{
	
	internal class EOPdfFactory
    {
        static EOPdfFactory()
        {
            // Registers the license key with the EO.Pdf runtime before any document or renderer is
            // built.
            EO.Pdf.Runtime.AddLicense(
                "YOUR-EO-PDF-LICENSE-KEY");

            try
            {
                //to avoid "System.NullReferenceException" in constructor without parameters
                //we need to provide some parameters manually before class usage
                var mem = new MemoryStream();
                // Any exception from this warm-up is swallowed so the type still initializes and
                // Create stays usable.
                var dummyDoc = new EO.Pdf.PdfDocument(mem);
                var acmRender = new EO.Pdf.Acm.AcmRender(dummyDoc);

            }
            catch (Exception )
            { }
        }

        /// <summary>
        /// Each call returns a new, independent document that writes to the given stream when
        /// disposed.
        /// </summary>
        public IPdfDocument Create(Stream targetStream, float leftMargin, float topMargin, float rightMargin, float bottomMargin)
        {
			return new EOPdfDocument(targetStream, leftMargin, topMargin, rightMargin, bottomMargin);
		}
	}
}
