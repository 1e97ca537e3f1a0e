/*
 * Finds the driver files behind each network adapter through WMI and writes them onto NetNic
 * records. Create must run before Update. Create lists adapters from Win32_NetworkAdapter and
 * reads the driver-to-file associations, then pairs each adapter with its INF file by PnP device
 * id. It then reads the INF's SourceDisksFiles keys to build full paths. Update matches a NetNic
 * to a stored device by interface index and sets FileDriver to the paths joined with '|'.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using Diag.Database.Models.Network;
using Diag.Lib;

namespace Diag.Collect.Win.Api
{
    internal class NicFileDrivers
    {
        /// <summary>
        /// Filled only by Create, with one entry per adapter that has a matching INF; each call to
        /// Create appends to it.
        /// </summary>
        private List<DeviceDetails> _deviceDetails = new List<DeviceDetails>();

        /// <summary>
        /// A NIC matches if either its IPv4 or IPv6 index, as text, equals the device's
        /// InterfaceIndex. If nothing matches, FileDriver is left unchanged.
        /// </summary>
        internal void Update(NetNic netNic)
        {
            var deviceDetails = _deviceDetails.Find(p =>
                p.InterfaceIndex == netNic.IndexIp4.ToString() ||
                p.InterfaceIndex == netNic.IndexIp6.ToString()
            );
            if (deviceDetails != null)
            {
                netNic.FileDriver = ConvertToPipeString(deviceDetails.DriverFiles);
            }
        }

        /// <summary>
        /// Every step runs inside one try block whose catch ignores the error, so a failure at any
        /// point returns this object with whatever was gathered so far.
        /// </summary>
        internal NicFileDrivers Create()
        {
            List<Device> deviceList = new List<Device>();
            List<DeviceDetails> deviceDetailsList = new List<DeviceDetails>();

            try
            {
                using (ManagementObjectSearcher query =
                    new ManagementObjectSearcher(new SelectQuery("Win32_NetworkAdapter")))
                {
                    foreach (var dev in query.Get())
                    {
                        Device device = new Device();
                        // Missing WMI properties become empty strings, so the later ToUpper and
                        // Replace calls never see null.
                        device.Name = dev["Name"] == null ? "" : dev["Name"].ToString();
                        device.PnpDeviceId = dev["PNPDeviceID"] == null ? "" : dev["PNPDeviceID"].ToString();
                        device.InterfaceIndex = dev["InterfaceIndex"] == null ? "" : dev["InterfaceIndex"].ToString();
                        deviceList.Add(device);
                    }
                }

                using (ManagementObjectSearcher query =
                    new ManagementObjectSearcher("SELECT * FROM Win32_PnPSignedDriverCIMDataFile"))
                {
                    foreach (var dev in query.Get())
                    {
                        // The Antecedent is an object path; removing this machine-specific prefix,
                        // the quotes and the doubled backslashes leaves the plain device id to
                        // compare with PNPDeviceID.
                        string charRemove = "\\\\" + Environment.MachineName + "\\ROOT\\cimv2:Win32_PnPSignedDriver.DeviceID=";
                        var antecedent = dev["Antecedent"] == null ? "" : dev["Antecedent"].ToString();
                        antecedent = antecedent.Replace(charRemove, string.Empty);
                        antecedent = antecedent.Replace("\"", string.Empty);
                        antecedent = antecedent.Replace(@"\\", @"\");
                        DeviceDetails deviceDetail = new DeviceDetails();
                        deviceDetail.PnPSignedDriver = antecedent;
                        deviceDetail.CIMDataFile = dev["Dependent"] == null ? "" : dev["Dependent"].ToString();
                        deviceDetailsList.Add(deviceDetail);
                    }

                    foreach (var pdx in deviceList)
                    {
                        // The match ignores case; only the first association of a device with an
                        // INF file is kept.
                        DeviceDetails deviceDetails = deviceDetailsList.Find(dd => dd.PnPSignedDriver.ToUpper() == pdx.PnpDeviceId.ToUpper() &&
                            dd.CIMDataFile.Replace("\"", string.Empty).ToUpper().EndsWith(".INF"));

                        if (deviceDetails != null)
                        {
                            // The Dependent path loses its CIM_DataFile prefix and quotes, leaving
                            // the INF file path that the INI reader opens.
                            string charRemove = "\\\\" + Environment.MachineName + "\\ROOT\\cimv2:CIM_DataFile.Name=";
                            deviceDetails.ValidInfPath = deviceDetails.CIMDataFile.Replace(charRemove, string.Empty).Replace("\"", string.Empty);
                            deviceDetails.Name = pdx.Name;
                            deviceDetails.InterfaceIndex = pdx.InterfaceIndex;
                            _deviceDetails.Add(deviceDetails);
                        }
                    }

                    foreach (var devDetails in _deviceDetails)
                    {
                        List<string> filePaths = new List<string>();
                        // Each key line is expected to hold "file=..."; the text before '=' is the
                        // file name.
                        foreach (string iniLine in IniReader.GetAllKeysInIniFileSection("SourceDisksFiles", devDetails.ValidInfPath))
                        {
                            string filePath = iniLine.Substring(0, iniLine.IndexOf('='));
                            // Files with the ".sys" extension are placed under the system Drivers
                            // folder, and all others directly under the system directory. For
                            // example, "x.sys" becomes "<system dir>\Drivers\x.sys".
                            if (Path.GetExtension(filePath) == ".sys")
                            {
                                filePath = Environment.SystemDirectory + "\\Drivers\\" + filePath;
                                filePaths.Add(filePath);
                            }
                            else
                            {
                                filePath = Environment.SystemDirectory + "\\" + filePath;
                                filePaths.Add(filePath);
                            }
                        }

                        devDetails.DriverFiles = filePaths;
                    }

                }
            }
            catch
            {
            }

            return this;
        }

        /// <summary>
        /// Null gives an empty string. For ["a", "b"], the loop builds "a|b|", and the trailing
        /// pipe is trimmed to give "a|b".
        /// </summary>
        private string ConvertToPipeString(List<string> driverfiles)
        {
            if (driverfiles == null)
            {
                return string.Empty;
            }
            string paths = string.Empty;
            foreach (var i in driverfiles)
            {
                paths += i + "|";
            }
            return paths.TrimEnd('|');
        }
    }

    /// <summary>
    /// Holds one driver-to-file association, filled in further once it is matched to an adapter.
    /// </summary>
    internal class DeviceDetails
    {
        public string Name { get; set; }

        public string PnPSignedDriver { get; set; }

        public string CIMDataFile { get; set; }

        public string ValidInfPath { get; set; }

        public List<string> DriverFiles { get; set; }

        public string InterfaceIndex { get; set; }
    }

    /// <summary>
    /// Holds the three Win32_NetworkAdapter values used for matching, each an empty string when WMI
    /// returned null.
    /// </summary>
    public class Device
    {
        public string Name { get; set; }

        public string PnpDeviceId { get; set; }

        public string InterfaceIndex { get; set; }
    }


}
