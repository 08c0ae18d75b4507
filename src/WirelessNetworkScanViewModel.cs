/*
 * Backs the wireless network scan screen of an installer. On construction it clears earlier custom
 * and enterprise network choices held in BNCDataProvider, then either starts a background scan or,
 * when a scan list already exists, shows that list at once. The scan runs through a
 * BackgroundWorker handed to BncDataProvider.StartProcess. WorkerDoWork steps through the progress
 * model and pauses or stops on halt, error or cancel, and WorkerRunWorkerCompleted re-enables the
 * footer buttons and turns the BNCDataProvider.WiFiScanList dictionaries into
 * NetworkScanListDetails rows. ChangeTheImagesSelected later marks one row as selected by
 * rewriting row values, and stores the matching dictionary, its privacy and its network type on
 * the root view model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using BNCModel;
using BNCModel.BNCModelInitialization;
using BNCModel.Utilities;
using MvvmFramework;

namespace InstallerViewModel
{
    /// <summary>
    /// Exposes grid visibility and row data through INotifyPropertyChanged, so a bound view can
    /// switch between the scanning and scanned panels and redraw rows.
    /// </summary>
    public class WirelessNetworkScanViewModel : INotifyPropertyChanged
    {
        #region Private Members

        /// <summary>
        /// Set only on the scanning path, from BncDataProvider after StartProcess; stays null when
        /// an existing scan list is shown.
        /// </summary>
        public ProgressProcessModel ProgressProcessModel;
        private readonly BackgroundWorker _worker;
        private readonly ErrorViewModel _errorViewModel;
        private readonly InstallerRootFooterViewModel _installerRootFooterViewModel;
        private readonly InstallerRootViewModel _installerRootViewModel;
        /// <summary>
        /// Filled through StartProcess's out parameter on the scanning path and left null
        /// otherwise.
        /// </summary>
        private readonly string _output;
        /// <summary>
        /// Starts at 100, but on the scanning path StartProcess overwrites it through its out
        /// parameter; readonly allows this because the assignment happens in the constructor.
        /// </summary>
        private readonly int _progressValue = 100;
        private Visibility _grdNetworkScannedVisibility;
        private Visibility _grdNetworkScanningVisibility;
        private ObservableCollection<NetworkScanListDetails> _gridData;
        #endregion

        /// <summary>
        /// The BNCDataProvider resets below run on every construction, so returning to this screen
        /// discards earlier custom SSID, security, enterprise credential, certificate and passkey
        /// values before the grid is filled.
        /// </summary>
        public WirelessNetworkScanViewModel(InstallerRootViewModel installerRootViewModel, ErrorViewModel errorViewModel)
        {
            _installerRootViewModel = installerRootViewModel;

            _installerRootFooterViewModel = new InstallerRootFooterViewModel(_installerRootViewModel);
            _errorViewModel = errorViewModel;
            _gridData = new ObservableCollection<NetworkScanListDetails>();
            _installerRootViewModel.VisibilityOfViews(Visibility.Visible, Visibility.Collapsed);
            _installerRootViewModel.IsOtherNetworkSelected = false;
            BNCDataProvider.OtherPersonalSecurity = null;
            BNCDataProvider.OtherEnterpriseSecurity = null;
            BNCDataProvider.OtherPersonalSSID = null;
            BNCDataProvider.OtherEnterpriseSSID = null;
            BNCDataProvider.EnterpriseUserName = null;
            BNCDataProvider.EnterpriseOUserName = null;
            BNCDataProvider.OtherNetworkType = Constants.Personal;
            BNCDataProvider.EntprOCertificateAuthority = null;
            BNCDataProvider.EntprOClientCertification = null;
            BNCDataProvider.EntprOClientPrivateKey = null;
            BNCDataProvider.EntprCertificateAuthority = null;
            BNCDataProvider.EntprClientCertification = null;
            BNCDataProvider.EntprClientPrivateKey = null;
            // The default authentication type is the first entry of the global list, so that list
            // must hold at least one element or this line throws.
            BNCDataProvider.EnterpriseAuthenticationType = GlobalSettingsProvider.EnterpriseAuthenticationTypesList[0];
            BNCDataProvider.EnterprisePrivateKeyPassword = null;
            BNCDataProvider.EnterpriseOPrivateKeyPassword = null;
            BNCDataProvider.CurrentPasskeyEntered = null;
            _installerRootViewModel.FillDefaultValuesForIPFields();
            // A null list means no scan has been done yet; an existing list, even an empty one, is
            // shown without rescanning.
            if (BNCDataProvider.WiFiScanList == null)
            {
                // The first two footer flags stay false until WorkerRunWorkerCompleted sets all
                // three to true.
                _installerRootFooterViewModel.EnableDisableButtons(false, false,true);
                _worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
                _worker.DoWork += WorkerDoWork;
                _worker.RunWorkerCompleted += WorkerRunWorkerCompleted;
                // Cleared first, so the model read back after StartProcess cannot be one left over
                // from an earlier run.
                BncDataProvider.ProgressProcessModel = null;
                BncDataProvider.StartProcess(_worker, out _output, out _progressValue);
                ProgressProcessModel = BncDataProvider.ProgressProcessModel;
                ProgressProcessModel.CurrentWF = "WiFiScanListWorkFlow";
                GrdNetworkScannedVisibility = Visibility.Collapsed;
                GrdNetworkScanningVisibility = Visibility.Visible;
            }
            else
            {
                // IndexOf returns -1 when the stored selection is no longer in the list, and
                // ChangeTheImagesSelected clamps that to 0. With no stored selection the index is
                // 0; a stored selection at position 3 gives 3.
                SelectedGridIndex = BNCDataProvider.CurrentSelectedWiFiList == null ? 0 : BNCDataProvider.WiFiScanList.IndexOf(BNCDataProvider.CurrentSelectedWiFiList);
                _installerRootFooterViewModel.EnableDisableButtons(true, true, true);
                GrdNetworkScannedVisibility = Visibility.Visible;
                GrdNetworkScanningVisibility = Visibility.Collapsed;
                ParseScannedDataAndDisplay();
            }
        }

        #region Public Events and Properties
        public event PropertyChangedEventHandler PropertyChanged;
        public Visibility GrdNetworkScannedVisibility
        {
            get
            {
                return _grdNetworkScannedVisibility; 
            }
            set
            {
                _grdNetworkScannedVisibility = value;
                NotifyPropertyChanged("GrdNetworkScannedVisibility");
            }
        }

        public Visibility GrdNetworkScanningVisibility
        {
            get
            {
                return _grdNetworkScanningVisibility;
            }
            set
            {
                _grdNetworkScanningVisibility = value;
                NotifyPropertyChanged("GrdNetworkScanningVisibility");
            }
        }
        public ObservableCollection<NetworkScanListDetails> GridData
        {
            get { return _gridData; }
            set
            {
                _gridData = value;
                NotifyPropertyChanged("GridData");
            }
        }

        /// <summary>
        /// Raises no change notification; ChangeTheImagesSelected reads it and treats negative
        /// values as 0.
        /// </summary>
        public int SelectedGridIndex { get; set; }

    
        #endregion

        #region Public Methods
        /// <summary>
        /// Gives the view the footer model created in the constructor, whose button states this
        /// class toggles around the scan.
        /// </summary>
        public InstallerRootFooterViewModel GetButtonPanalObject()
        {
            return _installerRootFooterViewModel;
        }


        #region Background Worker

        /// <summary>
        /// Runs on the worker thread. Each item of the progress model is kept in result as the
        /// latest step reached, and that value becomes e.Result whether the loop finishes, stops on
        /// an error or is cancelled.
        /// </summary>
        private void WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var worker = (BackgroundWorker)sender;
                // The argument is whatever the worker was started with and must be an enumerable
                // ProgressProcessModel; any other type throws InvalidCastException, which the
                // catch only logs.
                var progress = (ProgressProcessModel)e.Argument;

                var result = 0;
                foreach (var item in progress)
                {

                    // Spins without sleeping while the root view model's halt flag is set, then
                    // resumes with the same item.
                    if (_installerRootViewModel.IsBackGroundHalt)
                    {
                        do
                        {
                        } while (_installerRootViewModel.IsBackGroundHalt);
                    }
                    // When the error flag is set, the scanned panel is shown and the root switches
                    // to its second view. Errorcode 2 shows the response error, while 1 and any
                    // other code show the USB error.
                    if (BNCDataProvider.IsErrorOccured)
                    {
                        GrdNetworkScannedVisibility = Visibility.Visible;
                        GrdNetworkScanningVisibility = Visibility.Collapsed;
                        e.Cancel = true;
                        result = item;
                        e.Result = result;
                        _installerRootViewModel.VisibilityOfViews(Visibility.Collapsed, Visibility.Visible);
                        switch (BNCDataProvider.Errorcode)
                        {
                            case 1:
                                _errorViewModel.DisplayGenericUSBError();
                                break;
                            case 2:
                                _errorViewModel.DisplayGenericResponseError();
                                break;
                            default:
                                _errorViewModel.DisplayGenericUSBError();
                                break;
                        }
                        break;
                    }
                    // Cancellation is checked after the error check, so an error that coincides
                    // with a cancel request still shows its message.
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        break;
                    }
                    result = item;
                }
                e.Result = result;
            }
            catch (Exception ex)
            {
                // Errors are only logged here; RunWorkerCompleted still runs and parses whatever
                // list exists.
                BNCLog.WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// Runs after the worker ends for any reason, including cancel or error, and always enables
        /// the footer buttons and builds rows from the current list.
        /// </summary>
        private void WorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            _installerRootFooterViewModel.EnableDisableButtons(true, true,true);
            ParseScannedDataAndDisplay();
        }

        #endregion

        #endregion

        #region Private Methods
        /// <summary>
        /// Each dictionary must hold Privacy, SSID and RSSI keys. A missing key or a failed
        /// conversion throws into the catch, which logs it, and rows added before that point stay.
        /// Rows are appended in WiFiScanList order, so each row's index equals its dictionary's
        /// index in the list.
        /// </summary>
        private void ParseScannedDataAndDisplay()
        {
            try
            {
                GrdNetworkScannedVisibility = Visibility.Visible;
                GrdNetworkScanningVisibility = Visibility.Collapsed;
                if (BNCDataProvider.WiFiScanList != null && BNCDataProvider.WiFiScanList.Count != 0)
                {
                    foreach (Dictionary<string, string> item in BNCDataProvider.WiFiScanList)
                    {
                        var datas = new ArrayList();
                        // A Privacy text that parses as a short is passed on as text, and a
                        // non-numeric one becomes 0. The row constructor then applies
                        // Convert.ToUInt16, so "1" gives 1, while "-1" passes this check but
                        // throws there.
                        var privacyText=item["Privacy"];
                        short privacy;
                        if(short.TryParse(privacyText,out privacy))
                            datas.Add(privacyText);
                        else
                            datas.Add(0);
                        datas.Add(item["SSID"]);
                        // The row constructor converts RSSI with Convert.ToInt16, so "-60" gives
                        // -60 and a non-integer text throws.
                        datas.Add(item["RSSI"]);
                        GridData.Add(new NetworkScanListDetails(datas[0], datas[1], datas[2]));
                    }

                }
                else
                    _installerRootFooterViewModel.EnableDisableButtons(true, false,true);
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Every row first has Privacy 2 reset to 1 and gets Constants.Hyphen prefixed to a Signal
        /// text that lacks it. The row at SelectedGridIndex then has Privacy 1 set to 2 and the
        /// first character of its Signal text removed. For example, if all rows have privacy 1,
        /// selecting the second row sets only that row to 2.
        /// </summary>
        public void ChangeTheImagesSelected()
        {
            try
            {
                if(GridData.Count!=0)
                {
                    short privacy;
                    foreach (var item in GridData)
                    {
                        item.Privacy = item.Privacy == 2 ? 1 : item.Privacy;
                        item.Signal = item.Signal.ToString(CultureInfo.InvariantCulture).Contains(Constants.Hyphen)
                                    ? item.Signal
                                    : Convert.ToInt16(Constants.Hyphen + item.Signal);
                    }
                    // A negative index, such as -1 from IndexOf, falls back to the first row; an
                    // index past the end throws into the catch before the selection is stored.
                    var index = SelectedGridIndex < 0 ? 0 : SelectedGridIndex;
                    GridData[index].Privacy = GridData[index].Privacy == 1 ? 2 : GridData[index].Privacy;
                    GridData[index].Signal = GridData[index].Signal.ToString(CultureInfo.InvariantCulture).Contains(Constants.Hyphen) ? Convert.ToInt16(GridData[index].Signal.ToString(CultureInfo.InvariantCulture).Substring(1)) : GridData[index].Signal;
                    // Relies on GridData and WiFiScanList sharing indexes, as
                    // ParseScannedDataAndDisplay builds them.
                    BNCDataProvider.CurrentSelectedWiFiList = (Dictionary<string, string>)BNCDataProvider.WiFiScanList[index];
                    // The Privacy text is used only if it is non-empty and numeric, otherwise the
                    // text of Constants.Zero is used. It is converted to a short and then to a
                    // bool, so "1" or "3" give true and "0" gives false.
                    _installerRootViewModel.SelectedWiFiPrivacy = Convert.ToBoolean(Convert.ToInt16(!string.IsNullOrEmpty(BNCDataProvider.CurrentSelectedWiFiList["Privacy"]) && short.TryParse(BNCDataProvider.CurrentSelectedWiFiList["Privacy"],out privacy) ? BNCDataProvider.CurrentSelectedWiFiList["Privacy"] : Constants.Zero.ToString()));
                    _installerRootViewModel.SelectedtNetworkType = BNCDataProvider.CurrentSelectedWiFiList["Network"];
                }
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// The null check means that with no subscribers the notification is skipped.
        /// </summary>
        private void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        /// <summary>
        /// One grid row; each setter raises PropertyChanged, so edits made by
        /// ChangeTheImagesSelected redraw the bound cells.
        /// </summary>
        public class NetworkScanListDetails:    INotifyPropertyChanged
        {
            private string _networkName;
            private int _privacy;
            private int _signal;
            /// <summary>
            /// Arguments arrive as objects. Convert.ToUInt16 limits privacy to 0 to 65535 and
            /// Convert.ToInt16 limits signal to -32768 to 32767, and out-of-range or non-numeric
            /// input throws. No handler is attached yet, so these assignments raise no
            /// notifications.
            /// </summary>
            public NetworkScanListDetails(object privacy, object networkName, object signal)
            {
                NetworkName = networkName.ToString();
                Privacy = Convert.ToUInt16(privacy);
                Signal = Convert.ToInt16(signal);
            }
            public int Signal
            {
                get { return _signal; }
                set
                {
                    _signal = value;
                    NotifyPropertyChanged("Signal");
                }
            }

            public int Privacy
            {
                get
                {
                    return _privacy;
                }
                set
                {
                    _privacy = value;
                    NotifyPropertyChanged("Privacy");
                }
            }

            public string NetworkName
            {
                get
                {
                    return _networkName;
                }
                set
                {
                    _networkName = value;
                    NotifyPropertyChanged("NetworkName");
                }
            }

            private void NotifyPropertyChanged(String propertyName)
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            public event PropertyChangedEventHandler PropertyChanged;
        }

    }

    /// <summary>
    /// Static fields shared across the application; with no initializer they start as null.
    /// </summary>
    internal class RelativeSignalDetails
    {
        internal static Dictionary<string, int> RelativeSignalWith3LevelRange;
        internal static Dictionary<string, int> RelativeSignalWith4LevelRange;
    }

}
