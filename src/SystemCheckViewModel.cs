/*
 * Runs a system check as one installer step and shows its progress. The constructor clears shared
 * settings, wires a BackgroundWorker and passes it to BncDataProvider.StartProcess, then reads the
 * ProgressProcessModel the provider holds afterwards. WorkerDoWork walks the step numbers that
 * model yields, reports a percentage per step and copies the model's current status into bound
 * properties; two particular statuses switch the screen to its warning layout.
 * WorkerProgressChanged moves the percentage and text into properties, and
 * WorkerRunWorkerCompleted calls FinishProgressBar only after a normal finish. That method uses
 * the last status seen to choose the image and footer buttons.
 */
using System;
using System.ComponentModel;
using System.Windows;
using BNCModel;
using BNCModel.Utilities;

namespace InstallerViewModel
{
    /// <summary>
    /// View Model for SystemCheckModel
    /// </summary>
    public class SystemCheckViewModel : INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Read from the data provider once StartProcess returns. The loop takes CurrentStatus and
        /// CurrentInformationMessage from this field, not from the worker argument, so both must be
        /// the same model for the messages to follow the steps.
        /// </summary>
        public ProgressProcessModel ProgressProcessModel;
        /// <summary>
        /// Set only in the constructor, from the provider's static flag right after StartProcess;
        /// errors found later by the loop do not change it.
        /// </summary>
        public bool IsErrorOccured;
        public event PropertyChangedEventHandler PropertyChanged;
        private readonly ErrorViewModel _errorViewModel;
        private Visibility _progressPercentageVisibility;
        private Visibility _progressSuccessImageVisibility;
        private Visibility _progressFailureImageVisibility;
        private Visibility _userInfoTextVisibility;
        private Visibility _progressStatusMessageVisibility;
        private Visibility _progressWarningVisibility;
        private Visibility _checkingPrinterMessageVisibility;
        private string _checkingPrinterMessage;
        private string _progressWarningMessage;
        private readonly InstallerRootFooterViewModel _installerRootFooterViewModel;
        private readonly BackgroundWorker _worker;

        /// <summary>
        /// First filled by the StartProcess out argument, then replaced through Output by the text
        /// of each progress report.
        /// </summary>
        private string _output;
        private string _progressStatusMessage;
        private string _progressInformationMessage;
        private int _progressPercentage;
        /// <summary>
        /// The initializer runs before the constructor, and the StartProcess out argument always
        /// overwrites it there, so no getter ever returns this 100.
        /// </summary>
        private int _progressValue = 100;
        private readonly InstallerRootViewModel _installerRootViewModel;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the SystemCheckViewModel class.
        /// </summary>
        /// <param name="installerRootViewModel">InstallerRootViewModel instance</param>
        public SystemCheckViewModel(InstallerRootViewModel installerRootViewModel, ErrorViewModel errorViewModel)
        {
            _installerRootViewModel = installerRootViewModel;
            _installerRootFooterViewModel = new InstallerRootFooterViewModel(_installerRootViewModel);
            _errorViewModel = errorViewModel;
            // Buttons start as (false, false, true); FinishProgressBar later turns on the second
            // flag, and the first as well when no device was detected.
            _installerRootFooterViewModel.EnableDisableButtons(false, false, true);
            // Shared state is cleared before the check runs, so this step starts with no config
            // type and Wi-Fi Direct off.
            BNCModelInitialization.GlobalSettingsProvider.SelectedConfigType = null;
            BNCDataProvider.IsWiFiDirectEnabled = false;
            _worker = new BackgroundWorker {WorkerReportsProgress = true, WorkerSupportsCancellation = true};
            _worker.DoWork += WorkerDoWork;
            _worker.ProgressChanged += WorkerProgressChanged;
            _worker.RunWorkerCompleted += WorkerRunWorkerCompleted;
            // Clearing the provider's model first means the value read below is whatever
            // StartProcess set; if it left the model null, setting CurrentWF would throw.
            BNCModelInitialization.BncDataProvider.ProgressProcessModel = null;
            // Both out arguments write straight into the backing fields, bypassing the property
            // setters, so no change notification is raised for them here.
            BNCModelInitialization.BncDataProvider.StartProcess(_worker, out _output, out _progressValue);
            if (BNCDataProvider.IsErrorOccured)
                IsErrorOccured = true;
            ProgressProcessModel = BNCModelInitialization.BncDataProvider.ProgressProcessModel;
            // Tags the shared model with the workflow name for this step.
            ProgressProcessModel.CurrentWF = "USBWorkFlow";
            // Only these three start hidden. The other Visibility fields keep the enum default,
            // which is Visible, so the percentage and status message show from the start.
            _progressSuccessImageVisibility = Visibility.Collapsed;
            _progressFailureImageVisibility = Visibility.Collapsed;
            _progressWarningVisibility = Visibility.Collapsed;
            _checkingPrinterMessage = Constants.PrinterCheckingCont;
            _progressInformationMessage = Constants.SystemCheckMessage;
            // Shows the normal view and collapses the other; the loop swaps these two values when
            // the error flag is set.
            _installerRootViewModel.VisibilityOfViews(Visibility.Visible, Visibility.Collapsed);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Data member to hold progress Bar value to complete Progress
        /// </summary>
        public int ProgressValue
        {
            get
            {
                return _progressValue;
            }
            set
            {
                _progressValue = value;
                NotifyPropertyChanged("ProgressValue");
            }
        }

        /// <summary>
        /// Data member to hold progress status percentage completed
        /// </summary>
        public int ProgressPercentage
        {
            get
            {
                return _progressPercentage;
            }
            set
            {
                _progressPercentage = value;
                NotifyPropertyChanged("ProgressPercentage");
            }
        }

        /// <summary>
        /// Gets or sets the Output value
        /// </summary>
        public string Output
        {
            get
            {
                return _output;
            }
            set
            {
                _output = value;
                NotifyPropertyChanged("Output");
            }
        }

        /// <summary>
        /// Gets or sets the ProgressStatusMessage
        /// </summary>
        public string ProgressStatusMessage
        {
            get
            {
                return _progressStatusMessage;
            }
            set
            {
                _progressStatusMessage = value;
                NotifyPropertyChanged("ProgressStatusMessage");
            }
        }

        /// <summary>
        /// Gets or sets the ProgressInformationMessage
        /// </summary>
        public string ProgressInformationMessage
        {
            get
            {
                return _progressInformationMessage;
            }
            set
            {
                _progressInformationMessage = value;
                NotifyPropertyChanged("ProgressInformationMessage");
            }
        }

        /// <summary>
        /// Gets or sets the CheckingPrinterMessage
        /// </summary>
        public string CheckingPrinterMessage
        {
            get
            {
                return _checkingPrinterMessage;
            }
            set
            {
                _checkingPrinterMessage = value;
                NotifyPropertyChanged("CheckingPrinterMessage");
            }
        }

        /// <summary>
        /// Gets or sets the CheckingPrinterMessageVisibility
        /// </summary>
        public Visibility CheckingPrinterMessageVisibility
        {
            get
            {
                return _checkingPrinterMessageVisibility;
            }
            set
            {
                _checkingPrinterMessageVisibility = value;
                NotifyPropertyChanged("CheckingPrinterMessageVisibility");
            }
        }

        /// <summary>
        /// Gets or sets the ProgressStatusMessageVisibility
        /// </summary>
        public Visibility ProgressStatusMessageVisibility
        {
            get
            {
                return _progressStatusMessageVisibility;
            }
            set
            {
                _progressStatusMessageVisibility = value;
                NotifyPropertyChanged("ProgressStatusMessageVisibility");
            }
        }

        /// <summary>
        /// Gets or sets the ProgressWarningMessage
        /// </summary>
        public string ProgressWarningMessage
        {
            get
            {
                return _progressWarningMessage;
            }
            set
            {
                _progressWarningMessage = value;
                NotifyPropertyChanged("ProgressWarningMessage");
            }
        }

        /// <summary>
        /// Gets or sets the ProgressWarningVisibility
        /// </summary>
        public Visibility ProgressWarningVisibility
        {
            get
            {
                return _progressWarningVisibility;
            }
            set
            {
                _progressWarningVisibility = value;
                NotifyPropertyChanged("ProgressWarningVisibility");
            }
        }

        /// <summary>
        /// Gets or sets the UserInfoTextVisibility
        /// </summary>
        public Visibility UserInfoTextVisibility
        {
            get
            {
                return _userInfoTextVisibility;
            }
            set
            {
                _userInfoTextVisibility = value;
                NotifyPropertyChanged("UserInfoTextVisibility");
            }
        }

        /// <summary>
        /// Gets or sets the ProgressSuccessImageVisibility
        /// </summary>
        public Visibility ProgressSuccessImageVisibility
        {
            get
            {
                return _progressSuccessImageVisibility;
            }
            set
            {
                _progressSuccessImageVisibility = value;
                NotifyPropertyChanged("ProgressSuccessImageVisibility");
            }
        }

        /// <summary>
        /// Gets or sets the ProgressFailureImageVisibility
        /// </summary>
        public Visibility ProgressFailureImageVisibility
        {
            get
            {
                return _progressFailureImageVisibility;
            }
            set
            {
                _progressFailureImageVisibility = value;
                NotifyPropertyChanged("ProgressFailureImageVisibility");
            }
        }

        /// <summary>
        /// Gets or sets the ProgressPercentageVisibility
        /// </summary>
        public Visibility ProgressPercentageVisibility
        {
            get
            {
                return _progressPercentageVisibility;
            }
            set
            {
                _progressPercentageVisibility = value;
                NotifyPropertyChanged("ProgressPercentageVisibility");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Background Worker Work Event Method.
        /// Perform Process and To Update Progress Bar Value According to % of work Completed
        /// </summary>
        /// <param name="sender">Work Process Id</param>
        /// <param name="e">Event Data with Progress Value</param>
        private void WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var worker = (BackgroundWorker) sender;
                var progress = (ProgressProcessModel) e.Argument;
                int result = 0;

                // The model is enumerated as a sequence of step numbers; each i is the step just
                // reached and is compared against progress.ProgressValue as the total.
                foreach (int i in progress)
                {
                    // Blocks this worker thread by spinning while IsBackGroundHalt is true; the
                    // loop only goes on once another thread clears the flag.
                    if (_installerRootViewModel.IsBackGroundHalt)
                        while (_installerRootViewModel.IsBackGroundHalt)
                        {
                        }

                    // The provider's error flag is checked before cancellation and wins over it.
                    // It records the step reached, swaps to the error view and shows the USB error
                    // screen, then cancels so the completed handler skips FinishProgressBar.
                    if (BNCDataProvider.IsErrorOccured)
                    {
                        e.Cancel = true;
                        result = i;
                        e.Result = result;
                        _installerRootViewModel.VisibilityOfViews(Visibility.Collapsed, Visibility.Visible);
                        _errorViewModel.DisplayUSBErrorScreen();
                        break;
                    }
                    // Cancellation requested through the worker ends the loop with no view change.
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        break;
                    }
                    if (worker.WorkerReportsProgress)
                    {
                        // The float cast avoids integer division. For step 3 of 4, 3f/4*100 gives
                        // 75; without the cast 3/4 would be 0 for every step before the last.
                        int workerprogress = (int) ((float) i/progress.ProgressValue*100);
                        // This text travels as the UserState of the report and ends up in Output.
                        string output = string.Format(Constants.InProgressOf, i, progress.ProgressValue);
                        worker.ReportProgress(workerprogress, output);
                        // The status comes from the shared model field, and the checks below
                        // compare its backing value against two known statuses.
                        ProgressStatusMessage = ProgressProcessModel.CurrentStatus;
                        if (_progressStatusMessage == Constants.NoBNCDetected)
                        {
                            // No-device case: shows the warning layout in place of the status line
                            // and clears SKUModel, so no device model carries forward.
                            ProgressWarningMessage = Constants.NoBNCDetectedInformation;
                            ProgressInformationMessage = ProgressProcessModel.CurrentInformationMessage;
                            ProgressStatusMessageVisibility = Visibility.Collapsed;
                            ProgressWarningVisibility = Visibility.Visible;
                            BNCDataProvider.SKUModel = null;
                        }
                        else if (_progressStatusMessage == Constants.UnableToBootInNormalMode)
                        {
                            // The same warning layout as above, with the status text itself shown
                            // as the warning message.
                            ProgressWarningMessage = Constants.UnableToBootInNormalMode;
                            ProgressInformationMessage = ProgressProcessModel.CurrentInformationMessage;
                            ProgressStatusMessageVisibility = Visibility.Collapsed;
                            ProgressWarningVisibility = Visibility.Visible;
                            BNCDataProvider.SKUModel = null;
                        }
                    }
                    // Remembers the last step passed; with an empty sequence the result stays 0.
                    result = i;
                }
                // Reached only when the loop ends normally or through cancellation; the error
                // branch has already set the same value.
                e.Result = result;
            }
            catch (Exception ex)
            {
                // Exceptions are logged here, then passed on to RunWorkerCompleted as its Error.
                BNCLog.WriteErrorLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Background Worker Process Completed Event Method.
        /// Triggered After Process Completion
        /// </summary>
        /// <param name="sender">Work Process Id</param>
        /// <param name="e">Event Data with Progress Value</param>
        private void WorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {            
            // Runs after success, cancellation and error alike; only a check that ran to its
            // end finishes the bar.
            if (e.Cancelled || e.Error != null)
                return;
            // The message and image chosen depend on _progressStatusMessage as the loop left it,
            // i.e. the status of the last reported step.
            FinishProgressBar();
        }

        /// <summary>
        /// Background Worker Progress Changed Event Method.
        /// Triggeredd When Progress Bar Value Update Started
        /// </summary>
        /// <param name="sender">Progress Bar Id</param>
        /// <param name="e">Event Data With Progress Bar Updation</param>
        private void WorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // ProgressChanged runs through the worker's synchronization context, so these bound
            // properties are updated from there and not from the loop itself.
            ProgressPercentage = e.ProgressPercentage;
            // UserState is always the formatted string built in WorkerDoWork.
            Output = (string) e.UserState;
        }

        /// <summary>
        /// Returns the button panel object.
        /// </summary>
        /// <returns>Instance of the user control</returns>
        public InstallerRootFooterViewModel GetButtonPanalObject()
        {
            return _installerRootFooterViewModel;
        }

        /// <summary>
        /// This Method Call when Process completed 
        /// and To change Images and Messages according to Process Data 
        /// </summary>
        private void FinishProgressBar()
        {
            // The percentage is hidden and the message switched whatever the outcome.
            ProgressPercentageVisibility = Visibility.Collapsed;
            CheckingPrinterMessage = Constants.PrinterCheckingComp;
            // Sets the normal button state first; the no-device branch below overrides it by
            // enabling the first button too.
            _installerRootFooterViewModel.EnableDisableButtons(false, true, true);
            // No device detected still counts as a finished check with a success image; the
            // warning layout the loop set stays on screen.
            if (_progressStatusMessage == Constants.NoBNCDetected)
            {
                ProgressSuccessImageVisibility = Visibility.Visible;
                _installerRootFooterViewModel.EnableDisableButtons(true, true, true);
            }
            else if (_progressStatusMessage == Constants.UnableToBootInNormalMode)
                ProgressFailureImageVisibility = Visibility.Visible;
            else
            {
                // Any other final status is a plain success: the image shows and the status and
                // user info text are hidden.
                ProgressSuccessImageVisibility = Visibility.Visible;
                ProgressStatusMessageVisibility = Visibility.Collapsed;
                UserInfoTextVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// For update informations to user Interface
        /// </summary>
        /// <param name="propertyName">Name of the presenter</param>
        private void NotifyPropertyChanged(String propertyName)
        {
            // With no subscribers the event is null and nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
