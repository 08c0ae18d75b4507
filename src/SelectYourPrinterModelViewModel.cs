using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using BNCModel;
using BNCModel.Utilities;
using MvvmFramework;

namespace InstallerViewModel
{
    /// <summary>
    /// View Model for SelectYourPrinterModel
    /// </summary>
    public class SelectYourPrinterModelViewModel : INotifyPropertyChanged
    {
        #region Fields

        private readonly InstallerRootFooterViewModel _installerRootFooterViewModel;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the SelectYourPrinterModelViewModel class.
        /// </summary>
        /// <param name="installerRootViewModel">InstallerRootViewModel instance</param>
        public SelectYourPrinterModelViewModel(InstallerRootViewModel installerRootViewModel)
        {
            _installerRootViewModel = installerRootViewModel;
            HandheldPrintersList = new List<string>();
            BenchtopPrintersList = new List<string>();
            _printerImageData = new List<string>();
            _installerRootFooterViewModel = new InstallerRootFooterViewModel(_installerRootViewModel);
            // Runs only after the lists and _printerImageData exist, because it fills the lists
            // and then sets PrinterSelected, whose getter clears and refills PrinterImageData.
            FillPrintersData();
            _installerRootViewModel.VisibilityOfViews(Visibility.Visible, Visibility.Collapsed);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the Printers List Count from DB.
        /// </summary>
        public List<List<string>> PrintersList
        {
            get
            {
                // Each inner list is one printer row: [0] driver name, [1] display name, [2] setup
                // file name, [3] main image, [4] icon image, [5] type.
                return BNCModel.BNCModelInitialization.GlobalSettingsProvider.PrintersData;
            }
        }

        /// <summary>
        /// Gets or sets the List of handheld printers.
        /// </summary>
        public List<string> HandheldPrintersList { get; set; }
        /// <summary>
        /// Gets or sets the list of benchtop printers.
        /// </summary>
        public List<string> BenchtopPrintersList { get; set; }
        /// <summary>
        /// Get and Set Method For Image Path of the Printer along with a printer
        /// </summary>

        public List<string> PrinterImageData
        {
            get
            {
                return _printerImageData;
            }
            set
            {
                _printerImageData = value;
                NotifyPropertyChanged("PrinterImageData");
            }
        }
        /// <summary>
        /// Property change Method to check Printer is Selected Or Not and Giving Default Printer Selection Value
        /// </summary>
        public string PrinterSelected
        {
            // Every read refreshes PrinterImageData and writes the selected printer's name, driver
            // and setup file into the global settings. Setting the value alone stores nothing
            // until the next read.
            get
            {
                BindSelectedPrinterImage("MainImage");
                SetSelectedPrinterProperties();
                return _printerSelected;
            }

            set
            {
                _printerSelected = value;
                NotifyPropertyChanged("PrinterSelected");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Method to Fill Printer Images and Types for UI
        /// </summary>
        private void FillPrintersData()
        {
            foreach (List<string> printer in PrintersList)
            {
                // Only an exact, case-sensitive "Handheld" goes to the handheld list. Any other
                // type goes to the benchtop list.
                if (printer[5] == "Handheld")
                {
                    HandheldPrintersList.Add(printer[1]);
                }
                else
                {
                    BenchtopPrintersList.Add(printer[1]);
                }
            }

            // A name already stored in the settings is kept, so coming back to this page restores
            // the earlier choice. Otherwise the first row is used. An empty PrintersData throws
            // here.
            PrinterSelected = BNCModelInitialization.GlobalSettingsProvider.InstallPrinterName == null
                ? PrintersList[0][1]
                : BNCModelInitialization.GlobalSettingsProvider.InstallPrinterName;
        }

        /// <summary>
        /// Returns the button panel object.
        /// </summary>
        /// <returns>Instatnce of the user control</returns>
        public InstallerRootFooterViewModel GetButtonPanalObject()
        {
            return _installerRootFooterViewModel;
        }

        private void SetSelectedPrinterProperties()
        {
            // Stays null until a printer is chosen, and then nothing is written.
            if (_printerSelected != null)
            {
                BNCModelInitialization.GlobalSettingsProvider.InstallPrinterName = _printerSelected;
                // The first row with a matching display name wins. If no row matches, for example
                // a stored name missing from PrintersData, ToList()[0] throws
                // ArgumentOutOfRangeException.
                BNCModelInitialization.GlobalSettingsProvider.InstallDriverName =
                    BNCModelInitialization.GlobalSettingsProvider.PrintersData.Where(a => a[1] == _printerSelected)
                        .Select(a => a[0])
                        .ToList()[0];
                BNCModelInitialization.GlobalSettingsProvider.InstallInfFileName =
                    BNCModelInitialization.GlobalSettingsProvider.PrintersData.Where(a => a[1] == _printerSelected)
                        .Select(a => a[2])
                        .ToList()[0];
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private string _printerImage;
        private string _printerSelected;
        private List<string> _printerImageData;
        private readonly InstallerRootViewModel _installerRootViewModel;

        /// <summary> 
        /// Methd to Bind Images of Printers for Image and Icon 
        /// </summary>
        /// <param name="image">to identify Icon or Image</param>
        public void BindSelectedPrinterImage(string image)
        {
            try
            {
                // Constants.MainImage selects column 3, and any other value selects the icon
                // column 4. If the lookup throws, the catch logs it and PrinterImageData keeps its
                // previous entries.
                _printerImage = _printerSelected == null
                    ? null
                    : image == Constants.MainImage
                        ? BNCModelInitialization.GlobalSettingsProvider.PrintersData
                            .Where(a => a[1] == _printerSelected)
                            .Select(a => a[3])
                            .ToList()[0]
                        : BNCModelInitialization.GlobalSettingsProvider.PrintersData
                            .Where(a => a[1] == _printerSelected)
                            .Select(a => a[4])
                            .ToList()[0];
                // The list is changed in place, not through the setter, so the notification is
                // raised by hand. It always holds two entries in this order: image path, then
                // printer name.
                PrinterImageData.Clear();
                PrinterImageData.Add(_printerImage);
                PrinterImageData.Add(_printerSelected);
                NotifyPropertyChanged("PrinterImageData");
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// For Binding all Data to User Interface
        /// </summary>
        /// <param name="propertyName">Name of the Presenter</param>
        private void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// True when the selection is the last handheld entry. For example, with 3 handheld
        /// printers, index 2 gives true. A selection outside the list gives IndexOf -1, which
        /// matches only when the list is empty.
        /// </summary>
        public bool HandheldPrinterCountEnd()
        {
            return HandheldPrintersList.IndexOf(PrinterSelected) == HandheldPrintersList.Count - 1;
        }

        /// <summary>
        /// True only when the selection is the first benchtop entry. index then becomes the last
        /// handheld index, so 4 handheld printers give 3. Otherwise index stays -1.
        /// </summary>
        public bool BenchtopPrintersCountEnd(out int index)
        {
            index = -1;
            if (BenchtopPrintersList.IndexOf(PrinterSelected) == 0)
            {
                index = HandheldPrintersList.Count - 1;
                return true;
            }

            return false;
        }
        #endregion
    }
}
