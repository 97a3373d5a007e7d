using System;
using System.Security.Cryptography;
using System.Text;

namespace Solrato.Platform20.Evaluation.ReportDataExport.Serializers
{
    /// <summary>
    /// Calculates the MD5 checksum of a source string.
    /// </summary>
    public static class ChecksumCalculator
    {
        ///<summary>
        ///Calculates the checksum for a string.
        ///</summary>
        ///<param name="source">The source string for which the checksum shall be calculated.</param>
        public static string CalculateChecksum(String source)
        {
            // Returns the MD5 digest as 32 uppercase hex characters without separators. The same
            // text always gives the same checksum, which is why it can identify a report.
            string md5checksum;

            using (MD5 md5 = MD5.Create())
            {
                // UTF-8 encoding fixes the bytes, so the hash does not depend on the system code
                // page. A null source throws.
                var md5hash = md5.ComputeHash(Encoding.UTF8.GetBytes(source));
                md5checksum = BitConverter.ToString(md5hash).Replace("-", string.Empty);
            }

            return md5checksum;
        }
    }
}
