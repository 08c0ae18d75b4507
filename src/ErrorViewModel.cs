/*
 * Drives a single error page. Each internal Display method fills it by assigning fixed string
 * values, row visibilities and two view names from Constants. Every setter raises PropertyChanged,
 * so a bound view refreshes as each value is assigned. Methods only overwrite what they assign, so
 * values from an earlier call on the same instance stay until replaced. Several methods test
 * whether GlobalSettingsProvider.SelectedConfigType is exactly "Wired", and each ends by enabling
 * Back and Cancel and disabling Next on this page's own footer, which forwards to the root view
 * model.
 */
using System.ComponentModel;
using System.Windows;
using BNCModel.BNCModelInitialization;
using BNCModel.Utilities;

namespace InstallerViewModel
{
    public class ErrorViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Created once per error page and reused by every Display method, so the last call decides
        /// the button state.
        /// </summary>
        private readonly InstallerRootFooterViewModel _installerRootFooterViewModel;
        private string _nextViewName;
        private string _currentViewName;
        private string _errorMessageLine3;
        private string _errorMessageLine2;
        private string _errorMessageLine1;
        private string _errorSubLine;
        private string _errorHeadLine;
        private string _errorNote;
        private Visibility _errorNoteVisibility;
        private Visibility _errorMessage3Visibility;
        private Visibility _errorMessage2Visibility;
        /// <summary>
        /// None of the methods here assign this one, so it stays at default(Visibility), which is
        /// Visibility.Visible, unless a caller sets it.
        /// </summary>
        private Visibility _errorMessage1ImageVisibility;
        private Visibility _errorMessage2ImageVisibility;
        private Visibility _errorMessage3ImageVisibility;
        private readonly InstallerRootViewModel _installerRootViewModel;

        /// <summary>
        /// Keeps the root reference only to pass it to the footer. Until a Display method runs, the
        /// texts are null and every row visibility is Visible.
        /// </summary>
        public ErrorViewModel(InstallerRootViewModel installerRootViewModel)
        {
            _installerRootViewModel = installerRootViewModel;
            _installerRootFooterViewModel = new InstallerRootFooterViewModel(_installerRootViewModel);
        }

        /// <summary>
        /// Holds a Constants view name chosen by the Display methods; this class only stores it and
        /// raises the change.
        /// </summary>
        public string NextViewName
        {
            get
            {
                return _nextViewName;
            }

            set
            {
                _nextViewName = value;
                NotifyPropertyChanged("NextViewName");
            }
        }

        /// <summary>
        /// Assigned together with NextViewName in every Display method; this class does not act on
        /// either value itself.
        /// </summary>
        public string CurrentViewName
        {
            get
            {
                return _currentViewName;
            }

            set
            {
                _currentViewName = value;
                NotifyPropertyChanged("CurrentViewName");
            }
        }

        /// <summary>
        /// The text properties carry the literal values assigned below, unchanged; nothing here
        /// formats or looks them up.
        /// </summary>
        public string ErrorHeadLine
        {
            get
            {
                return _errorHeadLine;
            }

            set
            {
                _errorHeadLine = value;
                NotifyPropertyChanged("ErrorHeadLine");
            }
        }

        public string ErrorSubLine
        {
            get
            {
                return _errorSubLine;
            }

            set
            {
                _errorSubLine = value;
                NotifyPropertyChanged("ErrorSubLine");
            }
        }

        public string ErrorMessageLine1
        {
            get
            {
                return _errorMessageLine1;
            }

            set
            {
                _errorMessageLine1 = value;
                NotifyPropertyChanged("ErrorMessageLine1");
            }
        }

        public string ErrorMessageLine2
        {
            get
            {
                return _errorMessageLine2;
            }

            set
            {
                _errorMessageLine2 = value;
                NotifyPropertyChanged("ErrorMessageLine2");
            }
        }

        public string ErrorMessageLine3
        {
            get
            {
                return _errorMessageLine3;
            }

            set
            {
                _errorMessageLine3 = value;
                NotifyPropertyChanged("ErrorMessageLine3");
            }
        }

        public string ErrorNote
        {
            get { return _errorNote; }
            set
            {
                _errorNote = value;
                NotifyPropertyChanged("ErrorNote");
            }
        }

        /// <summary>
        /// Several methods collapse the note without clearing ErrorNote, so older text remains
        /// stored but hidden.
        /// </summary>
        public Visibility ErrorNoteVisibility
        {
            get
            {
                return _errorNoteVisibility;
            }
            set
            {
                _errorNoteVisibility = value;
                NotifyPropertyChanged("ErrorNoteVisibility");
            }
        }

        public Visibility ErrorMessage1ImageVisibility
        {
            get
            {
                return _errorMessage1ImageVisibility;
            }
            set
            {
                _errorMessage1ImageVisibility = value;
                NotifyPropertyChanged("ErrorMessage1ImageVisibility");
            }
        }

        public Visibility ErrorMessage2ImageVisibility
        {
            get
            {
                return _errorMessage2ImageVisibility;
            }
            set
            {
                _errorMessage2ImageVisibility = value;
                NotifyPropertyChanged("ErrorMessage2ImageVisibility");
            }
        }

        public Visibility ErrorMessage3ImageVisibility
        {
            get
            {
                return _errorMessage3ImageVisibility;
            }
            set
            {
                _errorMessage3ImageVisibility = value;
                NotifyPropertyChanged("ErrorMessage3ImageVisibility");
            }
        }

        public Visibility ErrorMessage2Visibility
        {
            get
            {
                return _errorMessage2Visibility;
            }

            set
            {
                _errorMessage2Visibility = value;
                NotifyPropertyChanged("ErrorMessage2Visibility");
            }
        }

        public Visibility ErrorMessage3Visibility
        {
            get
            {
                return _errorMessage3Visibility;
            }

            set
            {
                _errorMessage3Visibility = value;
                NotifyPropertyChanged("ErrorMessage3Visibility");
            }
        }

        /// <summary>
        /// Returns the same footer instance on every call, the one the Display methods configure.
        /// </summary>
        public InstallerRootFooterViewModel GetButtonPanalObject()
        {
            return _installerRootFooterViewModel;
        }

        /// <summary>
        /// Raised once per setter call, even when the new value equals the old one.
        /// </summary>
        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    public event PropertyChangedEventHandler PropertyChanged;

    
        /// <summary>
        /// Fills all three message rows with their images and sets both view names to
        /// SystemCheckView. The note starts collapsed and is shown only on some systems; where it
        /// stays hidden, ErrorNote keeps any earlier text. Example: for an OS value other than the
        /// two tested, listeners see ErrorNoteVisibility go from Collapsed to Visible within this
        /// one call.
        /// </summary>
        internal void DisplayUSBErrorScreen()
        {
            ErrorHeadLine = "Check_Printer_Status_Failed";
            ErrorSubLine = "USB_Error_Header";
            ErrorMessageLine1 = "USB_Error_Message1";
            ErrorMessageLine2 = "USB_Error_Message2";
            ErrorMessageLine3 = "Click_Back_To_Try_Again";
            // Rows 2 and 3 and their images are set explicitly because an earlier method on this
            // instance may have collapsed them.
            ErrorMessage2Visibility = Visibility.Visible;
            ErrorMessage2ImageVisibility = Visibility.Visible;
            ErrorMessage3Visibility = Visibility.Visible;
            ErrorMessage3ImageVisibility = Visibility.Visible;
            CurrentViewName = Constants.SystemCheckView;
            NextViewName =Constants.SystemCheckView;
            ErrorNoteVisibility = Visibility.Collapsed;
            // The OS must differ from both constants, so a value equal to either one skips the
            // note, while a null or unrecognised value shows it.
            if(GlobalSettingsProvider.CurentWindowsOS != Constants.Windows_7 && GlobalSettingsProvider.CurentWindowsOS != Constants.WindowsVista)
            {
              ErrorNote = "USB_Error_Note";
              ErrorNoteVisibility = Visibility.Visible;              
            }
            _installerRootFooterViewModel.EnableDisableButtons(true, false, true);
        }

        /// <summary>
        /// Always shows the note and hides row 3 with its image, then branches on the configuration
        /// type. Any value other than exactly "Wired", including null or a different casing, takes
        /// the wireless branch. Neither branch assigns ErrorMessage1ImageVisibility or
        /// ErrorMessageLine3. The wireless branch also leaves ErrorMessageLine2 as it was, though
        /// that row is collapsed there.
        /// </summary>
        internal void DisplayConnectionErrorScreen()
        {
            ErrorSubLine = "Connection_Error_Header";
            ErrorMessage3Visibility = Visibility.Collapsed;
            ErrorMessage3ImageVisibility = Visibility.Collapsed;
            ErrorNote = "Connection_Error_Note";
            CurrentViewName = Constants.VerifyingConnectionView;
            ErrorNoteVisibility = Visibility.Visible;
            if (GlobalSettingsProvider.SelectedConfigType == "Wired")
            {
                ErrorMessage2Visibility = Visibility.Visible;
                ErrorMessage2ImageVisibility = Visibility.Visible;
                ErrorHeadLine = "Verifying_Ethernet_Connection_Failed";
                ErrorMessageLine1 = "Ethernet_Error_Message1";
                ErrorMessageLine2 = "Click_Back_To_Try_Again";
                // A wired failure sets NextViewName to SelectNetworkAddressTypeView, and the
                // wireless branch below sets WirelessNetworkScanView.
                NextViewName = Constants.SelectNetworkAddressTypeView;

            }
            else
            {
                ErrorHeadLine = "Verifying_Wireless_Connection_Failed";
                ErrorMessageLine1 = "WiFi_Error_Message_Line";
                ErrorMessage2Visibility = Visibility.Collapsed;
                ErrorMessage2ImageVisibility = Visibility.Collapsed;
                NextViewName = Constants.WirelessNetworkScanView;
            }
            _installerRootFooterViewModel.EnableDisableButtons(true, false, true);

        }

        /// <summary>
        /// Shows two rows with images and no note. Unlike the other connection errors, the current
        /// and next view are both VerifyingConnectionView. ErrorNote is not touched, so earlier
        /// text remains but is hidden.
        /// </summary>
        internal void DisplayEthernetErrorAScreen()
        {
            ErrorHeadLine = "Verifying_Ethernet_Connection_Failed";
            ErrorSubLine = "Ethernet_ErrorA_Header";
            ErrorMessageLine1 = "Ethernet_ErrorA_Message1";
            ErrorMessageLine2 = "Click_Back_To_Try_Again";
            ErrorMessage2Visibility = Visibility.Visible;
            ErrorMessage2ImageVisibility = Visibility.Visible;
            ErrorMessage3Visibility = Visibility.Collapsed;
            ErrorMessage3ImageVisibility = Visibility.Collapsed;
            CurrentViewName = Constants.VerifyingConnectionView;
            NextViewName = Constants.VerifyingConnectionView;
            ErrorNoteVisibility = Visibility.Collapsed;
            _installerRootFooterViewModel.EnableDisableButtons(true, false, true);
        }

        /// <summary>
        /// Only the headline depends on the configuration type. The sub line, the messages and a
        /// NextViewName of SelectNetworkAddressTypeView are the same for wired and wireless. For
        /// example, a SelectedConfigType of "Wireless" yields the wireless headline with the
        /// Ethernet_ErrorB texts.
        /// </summary>
        internal void AcquireNWAddressErrorScreen()
        {
            ErrorHeadLine = GlobalSettingsProvider.SelectedConfigType == "Wired"
                                ? "Verifying_Ethernet_Connection_Failed"
                                : "Verifying_Wireless_Connection_Failed";
            ErrorSubLine = "Ethernet_ErrorB_Header";
            ErrorMessageLine1 = "Ethernet_ErrorB_Message1";
            ErrorMessageLine2 = "Click_Back_To_Try_Again";
            ErrorMessage2Visibility = Visibility.Visible;
            ErrorMessage2ImageVisibility = Visibility.Visible;
            ErrorMessage3Visibility = Visibility.Collapsed;
            ErrorMessage3ImageVisibility = Visibility.Collapsed;
            CurrentViewName = Constants.VerifyingConnectionView;
            NextViewName =  Constants.SelectNetworkAddressTypeView;
            ErrorNoteVisibility =Visibility.Collapsed;
             _installerRootFooterViewModel.EnableDisableButtons(true, false, true);
            
        }
        /// <summary>
        /// Same layout as DisplayGenericUSBError, except that this one sets and shows a note. Both
        /// view names follow the configuration type: "Wired" gives VerifyingConnectionView and
        /// SelectNetworkAddressTypeView, and anything else gives WirelessNetworkSettingView and
        /// RequirementCheckView.
        /// </summary>
        internal void DisplayGenericResponseError()
        {
            ErrorHeadLine = "Generic_Error_Header";
            ErrorSubLine = "Generic_Response_Error_Sub_Line";
            ErrorMessageLine1 = "Generic_Response_Error_Message_Line1";
            ErrorMessageLine2 = "Click_Back_To_Try_Again";
            ErrorMessage2Visibility = Visibility.Visible;
            ErrorMessage2ImageVisibility = Visibility.Visible;
            ErrorNote = "Generic_Response_Error_Note";
            ErrorMessage3Visibility = Visibility.Collapsed;
            ErrorMessage3ImageVisibility = Visibility.Collapsed; 
            CurrentViewName = GlobalSettingsProvider.SelectedConfigType == "Wired" ?Constants.VerifyingConnectionView:Constants.WirelessNetworkSettingView;
            NextViewName = GlobalSettingsProvider.SelectedConfigType == "Wired" ? Constants.SelectNetworkAddressTypeView : Constants.RequirementCheckView;
            ErrorNoteVisibility = Visibility.Visible;
             _installerRootFooterViewModel.EnableDisableButtons(true, false, true);
        }

        /// <summary>
        /// Its view names come from the same "Wired" test as DisplayGenericResponseError, not from
        /// anything specific to USB. The note stays collapsed and ErrorNote is left as it was.
        /// </summary>
        internal void DisplayGenericUSBError()
        {
            ErrorHeadLine = "Generic_Error_Header";
            ErrorSubLine = "Generic_USB_Error_Sub_Line";
            ErrorMessageLine1 = "Generic_USB_Error_Message_Line1";
            ErrorMessageLine2 = "Click_Back_To_Try_Again";
            ErrorMessage2Visibility = Visibility.Visible;
            ErrorMessage2ImageVisibility = Visibility.Visible;
            ErrorMessage3Visibility = Visibility.Collapsed;
            ErrorMessage3ImageVisibility = Visibility.Collapsed;
            CurrentViewName = GlobalSettingsProvider.SelectedConfigType == "Wired" ? Constants.VerifyingConnectionView : Constants.WirelessNetworkSettingView;
            NextViewName = GlobalSettingsProvider.SelectedConfigType == "Wired" ? Constants.SelectNetworkAddressTypeView : Constants.RequirementCheckView;
            ErrorNoteVisibility = Visibility.Collapsed;
             _installerRootFooterViewModel.EnableDisableButtons(true, false, true);
        }

        /// <summary>
        /// Always uses the wireless headline without reading SelectedConfigType, and shows two rows
        /// with images and no note. The current view is WirelessNetworkSettingView and the next is
        /// WiFiNetworkSettingsView.
        /// </summary>
        internal void DisplayUnableToEstablishConnectionErrorAScreen()
        {
            ErrorHeadLine = "Verifying_Wireless_Connection_Failed";
            ErrorSubLine = "Unable_To_Establish_Connection";
            ErrorMessageLine1 = "Click_Back_and_Check";
            ErrorMessageLine2 = "WiFi_ErrorAMessage_Line";
            ErrorMessage2Visibility = Visibility.Visible;
            ErrorMessage2ImageVisibility = Visibility.Visible;
            ErrorMessage3Visibility = Visibility.Collapsed;
           // Row 3 is hidden along with its image, which leaves two visible rows.
           ErrorMessage3ImageVisibility = Visibility.Collapsed;
           CurrentViewName = Constants.WirelessNetworkSettingView ;
           NextViewName = Constants.WiFiNetworkSettingsView;
            ErrorNoteVisibility = Visibility.Collapsed;
            _installerRootFooterViewModel.EnableDisableButtons(true, false, true);
        }

        /// <summary>
        /// The only method here that shows rows 2 and 3 while collapsing their images, so those
        /// rows show text without images. Its view names match
        /// DisplayUnableToEstablishConnectionErrorAScreen.
        /// </summary>
        internal void DisplayWiFiErrorBScreen()
        {
            ErrorHeadLine = "Verifying_Wireless_Connection_Failed";
            ErrorSubLine = "WiFi_ErrorB_SubLine";
            ErrorMessageLine1 = "WiFi_ErrorB_Message_Line";
            ErrorMessageLine2 = "WiFi_ErrorBMessage_Line1"; 
            ErrorMessageLine3 = "WiFi_ErrorBMessage_Line2";
            ErrorMessage2Visibility = Visibility.Visible;
            ErrorMessage3Visibility = Visibility.Visible;
            ErrorMessage2ImageVisibility = Visibility.Collapsed;
            ErrorMessage3ImageVisibility = Visibility.Collapsed;
            CurrentViewName = Constants.WirelessNetworkSettingView;
            NextViewName = Constants.WiFiNetworkSettingsView;
            ErrorNoteVisibility = Visibility.Collapsed;
            _installerRootFooterViewModel.EnableDisableButtons(true, false, true);
        }
    }
}
