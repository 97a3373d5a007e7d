/*
 * Holds a firmware package's identity: product name and version, instrument types, firmware type,
 * build timestamp, and simulator and Linux flags. The constructor sets placeholder values that
 * IsValid rejects. A header therefore counts as valid only after a real name, a version other than
 * "0" and at least one instrument type are set. Clone and IsEqual let callers copy and compare
 * headers without sharing the instrument list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.InstrumentCommunication.Deployment
{
    public class FirmwareHeader
    {
        public string ProductName { get; set; }
        public List<string> InstrumentTypes { get; set; }
        public string FirmwareType { get; set; }
        /// <summary>
        /// The product version
        /// </summary>
        public string ProductVersion { get; set; }
        /// <summary>
        /// The date and time when the package was built
        /// </summary>
        public DateTime Timestamp { get; set; }
        public bool IsSimulator { get; set; }
        public bool IsLinux { get; set; }


        public FirmwareHeader()
        {
            ProductName = "N/A";
            ProductVersion = "0";
            InstrumentTypes = new List<string>();
            FirmwareType = "";
            IsSimulator = false;
            IsLinux = false;
            Timestamp = DateTime.Now;
        }

        /// <summary>
        /// Falls back to 0.0 when the text doesn't parse. For example, "1.2.3" gives 1.2.3, while
        /// the default "0" has a single component, fails TryParse and also gives 0.0.
        /// </summary>
        public Version GetProductVersion()
        {
            Version ver;
            if (Version.TryParse(ProductVersion, out ver))
                return ver;
            else
                return new Version(0, 0);
        }

        public bool IsValid()
        {
            if (String.IsNullOrWhiteSpace(this.ProductName))
                return false;
            if (this.ProductName.Equals("N/A", System.StringComparison.InvariantCultureIgnoreCase))
                return false;
            if (String.IsNullOrWhiteSpace(this.ProductVersion))
                return false;
            // Only the literal "0" is rejected here; "0.0" passes.
            if (this.ProductVersion.Equals("0"))
                return false;
            if (this.InstrumentTypes == null)
                return false;
            if (this.InstrumentTypes.Count == 0)
                return false;
            return true;
        }

        public FirmwareHeader Clone()
        {
            var copy = (FirmwareHeader)this.MemberwiseClone();
            // MemberwiseClone shares the list reference, so a fresh list is built to keep the
            // copy's instrument types independent of the original's.
            copy.InstrumentTypes = new List<string>();
            copy.InstrumentTypes.AddRange(InstrumentTypes);
            return copy;
        }

        /// <summary>
        /// Timestamp is not compared, so two builds with the same identity are equal. Instrument
        /// types must match in the same order.
        /// </summary>
        public bool IsEqual(FirmwareHeader other)
        {
            if (!string.Equals(ProductName, other.ProductName))
                return false;
            if (!string.Equals(FirmwareType, other.FirmwareType))
                return false;
            if (!string.Equals(ProductVersion, other.ProductVersion))
                return false;
            if (IsSimulator != other.IsSimulator)
                return false;
            if (IsLinux != other.IsLinux)
                return false;
            if (InstrumentTypes == null || other.InstrumentTypes == null)
                return InstrumentTypes == other.InstrumentTypes;

            // Compare contents by value, use this as a convenient shortcut
            return string.Equals(string.Join("\n", InstrumentTypes), string.Join("\n", other.InstrumentTypes));
        }
    }
}
