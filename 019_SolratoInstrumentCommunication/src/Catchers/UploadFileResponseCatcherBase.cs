/*
 * Keeps upload data in a memory stream filled through the public Writer, and reads it back as
 * UTF-16 text or as a byte array. Dispose releases the stream and nulls it, so reads afterward
 * fail.
 */
using System;
using System.IO;
using System.Text;

namespace Solrato.InstrumentCommunication.Catchers
{
    internal class UploadFileResponseCatcherBase : IDisposable
    {
        protected MemoryStream Stream { get; private set; }
        public BinaryWriter Writer { get; private set; }

        public UploadFileResponseCatcherBase()
        {
            Stream = new MemoryStream();
            Writer = new BinaryWriter(Stream);
        }

        protected string UploadedContentAsText()
        {
            Stream.Flush();
            Stream.Position = 0;
            // The reader disposes the stream when the using block ends, so text can be read only
            // once.
            using (var reader = new StreamReader(Stream, Encoding.Unicode))
                return reader.ReadToEnd();
        }

        protected byte[] UploadedContentAsBinary()
        {
            Stream.Flush();
            Stream.Position = 0;
            return Stream.ToArray();
        }

        protected void Dispose(bool disposing)
        {
            Stream?.Dispose();
            Stream = null;
        }

        public void Dispose() => Dispose(true);
    }
}
