using System;
using System.ComponentModel;
using System.Windows;
using BNCModel;
using BNCModel.Utilities;

namespace InstallerViewModel
{
    /// <summary>
    /// View Model for SettingUpPrinterModel
    /// </summary>
    public class SettingUpPrinterViewModel : INotifyPropertyChanged
    {
        #region Fields

        public ProgressProcessModel ProgressProcessModel;

        public event PropertyChangedEventHandler PropertyChanged;
        private readonly ErrorViewModel _errorViewModel;

        private readonly InstallerRootFooterViewModel _installerRootFooterViewModel;

        private readonly InstallerRootViewModel _installerRootViewModel;

        private readonly BackgroundWorker _worker;

        private Visibility _progressStatusMessageVisibility;

        private Visibility _userInfoTextVisibility;

        private Visibility _progressPercentageVisibility;

        private Visibility _progressSuccessImageVisibility;

        private readonly string _output;

        private string _checkingPrinterMessage;

        private string _progressInformationMessage;

        private int _progressPercentage;

        private readonly int _progressValue;

        public bool IsErrorOccured;

        private string _progressStatusMessage;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the SettingUpPrinterViewModel class.
        /// </summary>
        /// <param name="installerRootViewModel">InstallerRootViewModel instance</param>
        public SettingUpPrinterViewModel(InstallerRootViewModel installerRootViewModel, ErrorViewModel errorViewModel)
        {
            _installerRootViewModel = installerRootViewModel;

            _installerRootFooterViewModel = new InstallerRootFooterViewModel(_installerRootViewModel);
            _errorViewModel = errorViewModel;
            // These button states hold until the worker completes its steps, and then the second
            // flag is switched on.
            _installerRootFooterViewModel.EnableDisableButtons(false, false, true);
            // StartProcess always replaces this through its out parameter. A readonly field can be
            // passed as out only inside the constructor.
            _progressValue = 100;
            _progressPercentage = 0;
            _worker = new BackgroundWorker {WorkerReportsProgress = true, WorkerSupportsCancellation = true};
            _worker.DoWork += WorkerDoWork;
            _worker.ProgressChanged += WorkerProgressChanged;
            _worker.RunWorkerCompleted += WorkerRunWorkerCompleted;
            // Cleared first so that the model read below can only be one set during this
            // StartProcess call. If none is set, setting CurrentWF throws NullReferenceException.
            BNCModelInitialization.BncDataProvider.ProgressProcessModel = null;
            // WorkerDoWork casts its argument to ProgressProcessModel, so the worker must be
            // started with that model as its argument.
            BNCModelInitialization.BncDataProvider.StartProcess(_worker, out _output, out _progressValue);
            // The static flag is copied once. IsErrorOccured does not follow later changes made
            // while the worker runs.
            if (BNCDataProvider.IsErrorOccured)
                IsErrorOccured = true;
            ProgressProcessModel = BNCModelInitialization.BncDataProvider.ProgressProcessModel;
            ProgressProcessModel.CurrentWF = "AddPrinterFlow";
            // Fields are set directly with no notification. No handler can be attached while the
            // constructor is still running.
            _progressSuccessImageVisibility = Visibility.Collapsed;
            _checkingPrinterMessage = Constants.SettingUpPrinterCont;
            _progressInformationMessage = Constants.SetUpPrinterMessage;
            _installerRootViewModel.VisibilityOfViews(Visibility.Visible, Visibility.Collapsed);
        }

        #endregion

        #region Properties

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
        /// Gets or sets the ProgressStatusMessage Visibility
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

                // Each i is the step reached, and progress.ProgressValue is the total number of
                // steps.
                foreach (int i in progress)
                {
                    // Spins on this worker thread while the root view model's halt flag is set.
                    // The flag must be cleared elsewhere for the loop to resume.
                    if (_installerRootViewModel.IsBackGroundHalt)
                        while (_installerRootViewModel.IsBackGroundHalt)
                        {
                        }

                    // Checked before cancellation, so an error wins over a cancel request. The
                    // step reached is kept in result and the connection error screen is shown.
                    // With e.Cancel set, reading e.Result in RunWorkerCompleted would throw.
                    if (BNCDataProvider.IsErrorOccured)
                    {
                        e.Cancel = true;
                        result = i;
                        e.Result = result;
                        _installerRootViewModel.VisibilityOfViews(Visibility.Collapsed, Visibility.Visible);
                        _errorViewModel.DisplayConnectionErrorScreen();
                        break;
                    }
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        break;
                    }
                    if (worker.WorkerReportsProgress)
                    {
                        // The float cast stops integer division from truncating. For example, i =
                        // 3 of 8 gives 37 instead of 0. A ProgressValue of 0 yields an unspecified
                        // int.
                        int workerprogress = (int) ((float) i/progress.ProgressValue*100);
                        // Passed as UserState, but this class's ProgressChanged handler reads only
                        // the percentage.
                        string output = string.Format(Constants.InProgressOf, i, progress.ProgressValue);
                        worker.ReportProgress(workerprogress, output);
                        // Set here on the worker thread, not in ProgressChanged.
                        ProgressStatusMessage = ProgressProcessModel.CurrentStatus;
                    }
                    result = i;
                }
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
        /// Background Worker Progress Changed Event Method.
        /// Triggered When Progress Bar Value Update Started
        /// </summary>
        /// <param name="sender">Progress Bar Id</param>
        /// <param name="e">Event Data With Progress Bar Value</param>
        private void WorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Runs on the thread that started the worker when that thread has a synchronization
            // context.
            ProgressPercentage = e.ProgressPercentage;
        }

        /// <summary>
        /// Background Worker Run Completed Event
        /// Trigred When Progress Bar Update Completed
        /// </summary>
        /// <param name="sender">Progress Bar Id</param>
        /// <param name="e">Event Data With Progress Bar Value</param>
        private void WorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after success, cancellation and error alike; only success finishes the bar.
            if (e.Cancelled || e.Error != null)
                return;
            FinishProgressBar();
            _installerRootFooterViewModel.EnableDisableButtons(false, true, true);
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
        /// This Method Call When Progress Bar Complete its process
        /// and To change Progress Image,Text and so on 
        /// </summary>
        private void FinishProgressBar()
        {
            CheckingPrinterMessage = Constants.SettingUpPrinterView;
            ProgressStatusMessageVisibility = Visibility.Collapsed;
            UserInfoTextVisibility = Visibility.Collapsed;
            ProgressPercentageVisibility = Visibility.Collapsed;
            ProgressSuccessImageVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Returns the button panel object.
        /// </summary>
        /// <returns>Instatnce of the user control</returns>
        public InstallerRootFooterViewModel GetButtonPanalObject()
        {
            return _installerRootFooterViewModel;
        }
        #endregion
    }
}
