// Stand-in for the Windows print system, which is not here: it installs printer drivers and adds
// printers, and keeps them for this process only.
using System;
using System.Collections.Generic;

namespace Printer
{
    /// <summary>
    /// A printer the print system added.
    /// </summary>
    public class InstalledPrinter
    {
        public string Name { get; set; }
        public string DriverName { get; set; }
        public string SetupFile { get; set; }
        public string Port { get; set; }
    }

    /// <summary>
    /// The print system: a printer can only be added with a driver installed before.
    /// </summary>
    public static class PrintSystem
    {
        private static readonly Dictionary<string, string> _drivers = new Dictionary<string, string>();
        private static readonly List<InstalledPrinter> _printers = new List<InstalledPrinter>();

        /// <summary>
        /// The printers added so far.
        /// </summary>
        public static List<InstalledPrinter> Printers
        {
            get
            {
                lock (_printers) return new List<InstalledPrinter>(_printers);
            }
        }

        public static void InstallDriver(string driverName, string setupFile)
        {
            if (string.IsNullOrEmpty(driverName) || string.IsNullOrEmpty(setupFile))
                throw new ArgumentException("A driver needs a name and a setup file.");
            lock (_printers) _drivers[driverName] = setupFile;
        }

        /// <summary>
        /// Adds the printer, or replaces one of the same name.
        /// </summary>
        public static void AddPrinter(string printerName, string driverName, string port)
        {
            lock (_printers)
            {
                string setupFile;
                if (driverName == null || !_drivers.TryGetValue(driverName, out setupFile))
                    throw new InvalidOperationException("The driver " + driverName + " is not installed.");
                _printers.RemoveAll(printer => printer.Name == printerName);
                _printers.Add(new InstalledPrinter { Name = printerName, DriverName = driverName, SetupFile = setupFile, Port = port });
            }
        }
    }
}
