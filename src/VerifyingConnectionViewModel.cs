/*
 * Runs the connection-check screen of an installer. The constructor clears the shared data
 * provider's process model and passes this class's BackgroundWorker to the provider's
 * StartProcess. It also picks wired or Wi-Fi wording from the selected configuration type.
 * WorkerDoWork walks the integer steps of the ProgressProcessModel it receives on the worker
 * thread, turns each into a percentage and a status string, and hands off to the error view model
 * when the provider flags an error or a known failure status appears. The progress and completion
 * handlers push values into bindable properties. Only a run that is neither cancelled nor failed
 * switches the screen to its success state and changes the footer button state. Much of the state
 * is shared through static members of BNCDataProvider and BNCModelInitialization.
 */
namespace InstallerViewModel
{
    using BNCModel;
    using BNCModel.Utilities;
    using System;
    using System.ComponentModel;
    using System.Threading;
    using System.Windows;

    /// <summary>
    /// Checks for Connection Window ViewModel
    /// </summary>
    public class VerifyingConnectionViewModel : INotifyPropertyChanged
    {
        #region Class variables and Constructor
        #region Public Variables
        /// <summary>
        /// Represents the Progress Process Model
        /// </summary>
        public ProgressProcessModel ProgressProcessModel;
        #endregion

        #region Private variables
        private readonly ErrorViewModel _errorViewModel;
        private readonly InstallerRootFooterViewModel _installerRootFooterViewModel;
        private readonly InstallerRootViewModel _installerRootViewModel;
        /// <summary>
        /// Created in the constructor with progress reporting and cancellation turned on, and wired
        /// to the three handlers below before it is handed to StartProcess.
        /// </summary>
        private readonly BackgroundWorker _worker;
        private readonly string _output;

        private string _progressStatusMessage;

        /// <summary>
        /// Visibility.Visible is the enum's default value, so the other visibility fields start
        /// Visible, while this one is set to Collapsed in the constructor until FinishProgressBar
        /// shows it.
        /// </summary>
        private Visibility _progressSuccessImageVisibility;
        private Visibility _progressPercentageVisibility;
        private Visibility _checkingPrinterMessageVisibility;
        private Visibility _progressStatusMessageVisibility;
        private Visibility _userInfoTextVisibility;

        /// <summary>
        /// Holds the in-progress text chosen in the constructor, and FinishProgressBar replaces it
        /// with the completed text.
        /// </summary>
        private string _checkingPrinterMessage;
        private string _progressInformationMessage;

        /// <summary>
        /// This initializer never survives construction, because StartProcess assigns the field
        /// through its out parameter.
        /// </summary>
        private int _progressValue = 100;
        private int _progressPercentage;

        /// <summary>
        /// Represents the Is Error occured
        /// </summary>
        public bool IsErrorOccured;
        #endregion

        /// <summary>
        /// Sets the intial values
        /// </summary>
        /// <param name="installerRootViewModel">set the rootview object</param>
        /// <param name="errorViewModel">set the errorview object</param>
        public VerifyingConnectionViewModel(
            InstallerRootViewModel installerRootViewModel, ErrorViewModel errorViewModel)
        {
            _installerRootViewModel = installerRootViewModel;
            _installerRootFooterViewModel = new InstallerRootFooterViewModel(_installerRootViewModel);
            _errorViewModel = errorViewModel;
            // The footer starts with the state (false, false, true), and WorkerRunWorkerCompleted
            // changes only the middle argument to true after a successful run.
            _installerRootFooterViewModel.EnableDisableButtons(false, false, true);

            _worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            _worker.DoWork += WorkerDoWork;
            _worker.ProgressChanged += WorkerProgressChanged;
            _worker.RunWorkerCompleted += WorkerRunWorkerCompleted;

            BNCModelInitialization.BncDataProvider.ProgressProcessModel = null;
            BNCModelInitialization.BncDataProvider.StartProcess(_worker, out _output, out _progressValue);
            // The error code is cleared only after StartProcess returns, and the IsErrorOccured
            // flag is not cleared; it is copied into this instance next.
            BNCDataProvider.Errorcode = 0;

            if (BNCDataProvider.IsErrorOccured)
            {
                this.IsErrorOccured = true;
            }

            this.ProgressProcessModel = BNCModelInitialization.BncDataProvider.ProgressProcessModel;
            // The field is written directly, with no PropertyChanged, which is fine during
            // construction. Any type other than exactly "Wired" gets the Wi-Fi text.
            this._checkingPrinterMessage = BNCModelInitialization.GlobalSettingsProvider.SelectedConfigType == "Wired" ? Constants.EthernetConnectionCheckingCont : Constants.WiFiConnectionCheckingCont;

            this._progressSuccessImageVisibility = System.Windows.Visibility.Collapsed;
            this._progressInformationMessage = Constants.SystemCheckMessage;
            // Relies on ProgressProcessModel being non-null after StartProcess, or this line
            // throws a NullReferenceException.
            ProgressProcessModel.CurrentWF = BNCModelInitialization.GlobalSettingsProvider.SelectedConfigType == "Wired" ? "EthernetWorkFlow" : "WiFiWorkFlow";
            _installerRootViewModel.VisibilityOfViews(
                    System.Windows.Visibility.Visible, System.Windows.Visibility.Collapsed);
        }
        #endregion

        #region Events
        /// <summary>
        /// Represnts the property changed event handler
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the ProgressValue
        /// </summary>
        public int ProgressValue
        {
            get
            {
                return this._progressValue;
            }

            // Like every setter here, it stores the value and raises PropertyChanged even if the
            // value is unchanged, and the string literal must match the property name for bindings
            // to update.
            set
            {
                this._progressValue = value;
                NotifyPropertyChanged("ProgressValue");
            }
        }

        /// <summary>
        /// Gets or sets the ProgressPercentage
        /// </summary>
        public int ProgressPercentage
        {
            get
            {
                return this._progressPercentage;
            }

            set
            {
                this._progressPercentage = value;
                NotifyPropertyChanged("ProgressPercentage");
            }
        }

        /// <summary>
        /// Gets or sets the ProgressStatusMessage
        /// </summary>
        public string ProgressStatusMessage
        {
            get
            {
                return this._progressStatusMessage;
            }

            // This setter is also called from WorkerDoWork, so its PropertyChanged is raised on
            // the worker thread.
            set
            {
                this._progressStatusMessage = value;
                NotifyPropertyChanged("ProgressStatusMessage");
            }
        }

        /// <summary>
        /// Gets or sets the ProgressSuccessImageVisibility
        /// </summary>
        public Visibility ProgressSuccessImageVisibility
        {
            get
            {
                return this._progressSuccessImageVisibility;
            }

            set
            {
                this._progressSuccessImageVisibility = value;
                NotifyPropertyChanged("ProgressSuccessImageVisibility");
            }
        }

        /// <summary>
        /// Gets or sets the ProgressStatusMessageVisibility
        /// </summary>
        public Visibility ProgressStatusMessageVisibility
        {
            get
            {
                return this._progressStatusMessageVisibility;
            }

            set
            {
                this._progressStatusMessageVisibility = value;
                NotifyPropertyChanged("ProgressStatusMessageVisibility");
            }
        }

        /// <summary>
        /// Gets or sets the ProgressPercentageVisibility
        /// </summary>
        public Visibility ProgressPercentageVisibility
        {
            get
            {
                return this._progressPercentageVisibility;
            }

            set
            {
                this._progressPercentageVisibility = value;
                NotifyPropertyChanged("ProgressPercentageVisibility");
            }
        }

        /// <summary>
        /// Gets or sets the CheckingPrinterMessageVisibility
        /// </summary>
        public Visibility CheckingPrinterMessageVisibility
        {
            get
            {
                return this._checkingPrinterMessageVisibility;
            }

            set
            {
                this._checkingPrinterMessageVisibility = value;
                NotifyPropertyChanged("CheckingPrinterMessageVisibility");
            }
        }

        /// <summary>
        /// Gets or sets the UserinfoTextVisibility
        /// </summary>
        public Visibility UserInfoTextVisibility
        {
            get
            {
                return this._userInfoTextVisibility;
            }

            set
            {
                this._userInfoTextVisibility = value;
                NotifyPropertyChanged("UserInfoTextVisibility");
            }
        }

        /// <summary>
        /// Gets or sets the CheckingPrinterMessage
        /// </summary>
        public string CheckingPrinterMessage
        {
            get
            {
                return this._checkingPrinterMessage;
            }

            set
            {
                this._checkingPrinterMessage = value;
                NotifyPropertyChanged("CheckingPrinterMessage");
            }
        }

        /// <summary>
        /// Gets or sets the ProgressInformationMessage
        /// </summary>
        public string ProgressInformationMessage
        {
            get
            {
                return this._progressInformationMessage;
            }

            set
            {
                this._progressInformationMessage = value;
                NotifyPropertyChanged("ProgressInformationMessage");
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets the ButtonPanalObject
        /// </summary>
        /// <returns>object of the InstallerRootFooterViewModel </returns>
        public InstallerRootFooterViewModel GetButtonPanalObject()
        {
            // Returns the same footer instance the constructor created, whose buttons this class
            // toggles during the run.
            return _installerRootFooterViewModel;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Runs on the worker thread. e.Argument must be a ProgressProcessModel that enumerates
        /// ints; a wrong type or null throws inside the try, is logged and ends the run as its
        /// Error.
        /// </summary>
        private void WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                BackgroundWorker worker = (BackgroundWorker)sender;
                ProgressProcessModel progressProcessModel = (ProgressProcessModel)e.Argument;
                int progress = 0;

                // Each enumerated int is a step number. The model's ProgressValue is the total
                // used to scale it.
                foreach (var progressValue in progressProcessModel)
                {
                    if (_installerRootViewModel.IsBackGroundHalt)
                    {
                        // Blocks the worker thread, spinning then yielding, with no timeout.
                        // Neither the error flag nor cancellation is checked until the halt flag
                        // clears.
                        SpinWait.SpinUntil(() => !_installerRootViewModel.IsBackGroundHalt);
                    }

                    if (BNCDataProvider.IsErrorOccured)
                    {
                        e.Cancel = true;
                        progress = progressValue;
                        e.Result = progress;
                        _installerRootViewModel.VisibilityOfViews(System.Windows.Visibility.Collapsed, System.Windows.Visibility.Visible);

                        // Only the exact string "Wireless" clears IsNextClicked here, while the
                        // wording elsewhere treats any non-"Wired" type as Wi-Fi.
                        if (BNCModelInitialization.GlobalSettingsProvider.SelectedConfigType == "Wireless")
                        {
                            if (this._installerRootViewModel.IsNextClicked)
                            {
                                this._installerRootViewModel.IsNextClicked = false;
                            }
                        }

                        // Codes 1 and 2 get their own screens. Code 101 and every other code,
                        // including the 0 set in the constructor, show the connection error
                        // screen.
                        switch (BNCDataProvider.Errorcode)
                        {
                            case 1:
                                _errorViewModel.DisplayGenericUSBError();
                                break;

                            case 2:
                                _errorViewModel.DisplayGenericResponseError();
                                break;

                            case 101:
                                _errorViewModel.DisplayConnectionErrorScreen();
                                break;

                            default:
                                _errorViewModel.DisplayConnectionErrorScreen();
                                break;
                        }

                        break;
                    }

                    // Checked after the error flag, so a pending cancel with an error set still
                    // shows the error screen.
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        break;
                    }

                    if (worker.WorkerReportsProgress)
                    {
                        // Converts to float before dividing to avoid integer truncation, then
                        // truncates the product. For example, step 3 of 8 gives 0.375 × 100 =
                        // 37.5, which is reported as 37.
                        int workerProgress = (int)((float)progressValue / progressProcessModel.ProgressValue * 100);

                        string userMessage =
                        string.Format(Constants.InProgressOf, progressValue, progressProcessModel.ProgressValue);

                        worker.ReportProgress(workerProgress, userMessage);

                        // Reads the status from the instance field set in the constructor, not
                        // from the model passed in e.Argument.
                        ProgressStatusMessage = ProgressProcessModel.CurrentStatus;

                        // Exact, case-sensitive matches, checked after this step's percentage is
                        // reported. Each match sets e.Cancel and leaves the loop, so the step is
                        // not recorded in progress and RunWorkerCompleted does not run
                        // FinishProgressBar.
                        if (_progressStatusMessage == "Unable_To_Establish_Connection")
                        {
                            if (BNCModelInitialization.GlobalSettingsProvider.SelectedConfigType == "Wireless")
                            {
                                if (this._installerRootViewModel.IsNextClicked)
                                {
                                    this._installerRootViewModel.IsNextClicked = false;
                                }
                            }

                            _installerRootViewModel.VisibilityOfViews(
                                System.Windows.Visibility.Collapsed, System.Windows.Visibility.Visible);
                            _errorViewModel.DisplayUnableToEstablishConnectionErrorAScreen();
                            e.Cancel = true;
                            break;
                        }
                        else if (_progressStatusMessage == Constants.UnableToAcquireNetworkAddress)
                        {
                            if (BNCModelInitialization.GlobalSettingsProvider.SelectedConfigType == "Wireless")
                            {
                                if (this._installerRootViewModel.IsNextClicked)
                                {
                                    this._installerRootViewModel.IsNextClicked = false;
                                }
                            }

                            _installerRootViewModel.VisibilityOfViews(
                                System.Windows.Visibility.Collapsed, System.Windows.Visibility.Visible);
                            _errorViewModel.AcquireNWAddressErrorScreen();
                            e.Cancel = true;
                            break;
                        }
                        else if (_progressStatusMessage == "Ethernet_ErrorA_Header")
                        {
                            if (BNCModelInitialization.GlobalSettingsProvider.SelectedConfigType == "Wireless")
                            {
                                if (this._installerRootViewModel.IsNextClicked)
                                {
                                    this._installerRootViewModel.IsNextClicked = false;
                                }
                            }

                            _installerRootViewModel.VisibilityOfViews(
                                System.Windows.Visibility.Collapsed, System.Windows.Visibility.Visible);
                             _errorViewModel.DisplayEthernetErrorAScreen();
                            e.Cancel = true;
                             break;
                        }
                        else if (_progressStatusMessage == "Enterprise_Passkey_Failure")
                        {
                            if (BNCModelInitialization.GlobalSettingsProvider.SelectedConfigType == "Wireless")
                            {
                                if (this._installerRootViewModel.IsNextClicked)
                                {
                                    this._installerRootViewModel.IsNextClicked = false;
                                }
                            }

                            _installerRootViewModel.VisibilityOfViews(
                                System.Windows.Visibility.Collapsed, System.Windows.Visibility.Visible);
                            _errorViewModel.DisplayWiFiErrorBScreen();
                            e.Cancel = true;
                            break;
                        }
                    }

                    // Records the last step that finished without a break. If step 5 hits a status
                    // failure, e.Result stays at 4.
                    progress = progressValue;
                }

                // On normal completion this is the last enumerated step, or 0 if the model yields
                // nothing.
                e.Result = progress;
            }
            catch (Exception exception)
            {
                // The exception is logged, then passed on to RunWorkerCompleted as its Error.
                BNCLog.WriteErrorLog(exception);
                // A bare throw keeps the original stack trace.
                throw;
            }
        }

        private void WorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Only the percentage is copied; the setter's PropertyChanged updates the bound
            // progress display.
            ProgressPercentage = e.ProgressPercentage;
        }

        /// <summary>
        /// Raised on the starting thread after every exit from WorkerDoWork, whether it finished,
        /// broke on an error or status, was cancelled or threw. Only a finished check shows
        /// success.
        /// </summary>
        private void WorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cancelled and failed runs have already shown their error screen in WorkerDoWork or
            // been logged, so nothing else changes here.
            if (e.Cancelled || e.Error != null)
                return;
            FinishProgressBar();
            _installerRootFooterViewModel.EnableDisableButtons(false, true, true);
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            // Raises the event only when something has subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void FinishProgressBar()
        {
            // Same wired-or-Wi-Fi choice as the constructor, but with the completed messages. Each
            // property set here raises its own PropertyChanged.
            CheckingPrinterMessage = BNCModelInitialization.GlobalSettingsProvider.SelectedConfigType == "Wired" ? Constants.EthernetConnectionCheckingComp : Constants.WiFiConnectionCheckingComp;
            // Hides the percentage, status line and user info text, and shows the success image
            // instead.
            ProgressPercentageVisibility = System.Windows.Visibility.Collapsed;
            ProgressSuccessImageVisibility = System.Windows.Visibility.Visible;
            ProgressStatusMessageVisibility = System.Windows.Visibility.Collapsed;
            UserInfoTextVisibility = System.Windows.Visibility.Collapsed;
        }
        #endregion
    }
}
