/*
 * Builds a text snapshot of each Win32_USBHub instance that WMI returns. GetUsbDevicesInfo runs
 * one query and wraps each result in a UsbDeviceInfo. It disposes the searcher and the result
 * collection before returning, so the returned list holds only strings, not live WMI objects.
 */
using System.Collections.Generic;
using System.Management;

namespace Solrato.Platform20.Common.ErrorReport
{
    /// <summary>
    /// The USB hubs that WMI (Win32_USBHub) reports on this machine.
    /// </summary>
    internal static class Usb
    {
        internal static IReadOnlyList<UsbDeviceInfo> GetUsbDevicesInfo()
        {
            var devices = new List<UsbDeviceInfo>();
            // Errors from the query or the enumeration are not caught here and reach the caller.
            using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_USBHub"))
            using (var collection = searcher.Get())
            {
                foreach (var device in collection)
                {
                    devices.Add(new UsbDeviceInfo(device));
                }
            }

            return devices;
        }
    }

    internal sealed class UsbDeviceInfo
    {
        /// <summary>
        /// Reads all ten properties eagerly, while the WMI object is still valid inside the
        /// searcher's using block.
        /// </summary>
        internal UsbDeviceInfo(ManagementBaseObject device)
        {
            Name = Read(device, "Name");
            Description = Read(device, "Description");
            UsbVersion = Read(device, "USBVersion");
            Status = Read(device, "Status");
            DeviceId = Read(device, "DeviceID");
            PnpDeviceId = Read(device, "PNPDeviceID");
            Availability = Read(device, "Availability");
            ConfigManagerErrorCode = Read(device, "ConfigManagerErrorCode");
            LastErrorCode = Read(device, "LastErrorCode");
            ErrorDescription = Read(device, "ErrorDescription");
        }

        public string Name { get; }
        public string Description { get; }
        public string UsbVersion { get; }
        public string Status { get; }
        public string DeviceId { get; }
        public string PnpDeviceId { get; }
        public string Availability { get; }
        public string ConfigManagerErrorCode { get; }
        public string LastErrorCode { get; }
        public string ErrorDescription { get; }

        /// <summary>
        /// A property whose value is null yields null. Other values, numeric codes included, become
        /// their ToString text.
        /// </summary>
        private static string Read(ManagementBaseObject device, string property) => device[property]?.ToString();
    }
}
