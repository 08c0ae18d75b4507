using System;
using System.IO;
using System.Linq;
using System.Xml;
using BNCModel;
using BNCModel.BNCModelInitialization;
using Example;
using InstallerViewModel;
using Xunit;

// The model keeps the wizard's state in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace InstallerViewModel.Tests
{
    /// <summary>
    /// Each test starts on a fresh model state with a printer file of its own, a copy of the sample.
    /// </summary>
    public abstract class WizardTest : IDisposable
    {
        private readonly string _printerFile = Path.GetTempFileName();
        protected readonly InstallerRootViewModel Root = new InstallerRootViewModel();
        protected readonly ErrorViewModel Error;
        protected string FocusedGrid;
        protected int PasswordClears;

        protected WizardTest()
        {
            foreach (var property in typeof(BNCDataProvider).GetProperties().Concat(typeof(GlobalSettingsProvider).GetProperties()).Where(p => p.GetSetMethod() != null))
                property.SetValue(null, property.PropertyType.IsValueType ? Activator.CreateInstance(property.PropertyType) : null);
            BonjourPrintServicesViewModel.AgreementChecked = false;
            Error = new ErrorViewModel(Root);
            UsePrinter();
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("BNC_PRINTER", null);
            File.Delete(_printerFile);
        }

        /// <summary>
        /// Writes the sample printer file, changed as given, to this test's printer file.
        /// </summary>
        protected void UsePrinter(Action<XmlElement> change = null)
        {
            var document = new XmlDocument();
            document.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "printer.xml"));
            if (change != null)
                change(document.DocumentElement);
            document.Save(_printerFile);
            Environment.SetEnvironmentVariable("BNC_PRINTER", _printerFile);
        }

        /// <summary>
        /// Sets an attribute of the printer element, or of its first child element of that name.
        /// </summary>
        protected void UsePrinter(string element, string attribute, string value)
        {
            UsePrinter(printer => ((XmlElement) (element == "printer" ? printer : printer.SelectSingleNode(element))).SetAttribute(attribute, value));
        }

        /// <summary>
        /// Creates a screen on a UI thread of its own, as under WPF, and waits for its worker.
        /// </summary>
        protected static T Run<T>(Func<T> screen)
        {
            var uiThread = new UiThread();
            var viewModel = screen();
            uiThread.Run(TimeSpan.FromSeconds(30));
            return viewModel;
        }

        /// <summary>
        /// Scans for networks and chooses the one named, as the scan screen's view does.
        /// </summary>
        protected WirelessNetworkScanViewModel ScanAndChoose(string ssid)
        {
            GlobalSettingsProvider.SelectedConfigType = "Wireless";
            var scan = Run(() => new WirelessNetworkScanViewModel(Root, Error));
            scan.SelectedGridIndex = scan.GridData.ToList().FindIndex(row => row.NetworkName == ssid);
            scan.ChangeTheImagesSelected();
            return scan;
        }

        /// <summary>
        /// Opens the Wi-Fi settings screen and assigns its delegates as the view does.
        /// </summary>
        protected WiFiNetworkSettingsViewModel OpenWiFiSettings()
        {
            return new WiFiNetworkSettingsViewModel(Root) {FocusChange = grid => FocusedGrid = grid, ClearPassword = () => PasswordClears++};
        }
    }
}
