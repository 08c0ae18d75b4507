/*
 * Holds the Back, Next, Cancel, Install and Finish state for one page's footer as bindable
 * properties. It forwards each enable change, and the Finish visibility, into the root view model
 * it was built with. Pages create their own instance and configure it through EnableDisableButtons
 * and VisibilityOfButtons. Because every instance writes into the same root, the most recent call
 * from any page sets the root's button state. Enable flags start true, Install and Finish start
 * collapsed, and Back and Next visibility start at Visibility.Visible, the enum's default.
 */
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using MvvmFramework.Command;

namespace InstallerViewModel
{
    public class InstallerRootFooterViewModel : INotifyPropertyChanged
    {
        private Visibility _isBackButtonVisible;
        private bool _isBackButtonEnable = true;
        private bool _isNextButtonEnable = true;
        private bool _isCancelButtonEnable =true;
        private Visibility _isNextButtonVisible;
        private Visibility _isInstallButtonVisible;
        private Visibility _isFinishButtonVisible;
        public static bool NextEnabled;
        private readonly ICommand _cmdClose;
        private readonly InstallerRootViewModel _installerRootViewModel;

        public InstallerRootFooterViewModel(InstallerRootViewModel installerRootViewModel)
        {
            _installerRootViewModel = installerRootViewModel;
            _isInstallButtonVisible = Visibility.Collapsed;
            _isFinishButtonVisible = Visibility.Collapsed;
            _cmdClose = new RelayCommand(OnClickCancelAndFinish);
        }

        public ICommand CommandClose
        {
            get { return _cmdClose; }
        }

        /// <summary>
        /// Even the getter writes the flag into the root's IsBackVisible, so a binding read also
        /// updates the root. The setter notifies first, then copies the value into both the root's
        /// IsBackEnabled and IsBackVisible.
        /// </summary>
        public bool IsBackEnabled
        {
            get
            {
                _installerRootViewModel.IsBackVisible = _isBackButtonEnable;
                return _isBackButtonEnable;
            }

            set
            {
                _isBackButtonEnable = value;
                NotifyPropertyChanged("IsBackEnabled");
                _installerRootViewModel.IsBackEnabled = value;
                _installerRootViewModel.IsBackVisible = _isBackButtonEnable;
            }
        }

        public bool IsNextEnabled
        {
            get
            {
                _installerRootViewModel.IsNextVisible = _isNextButtonEnable;
                return _isNextButtonEnable;
            }
            set
            {
                _isNextButtonEnable = value;
                NotifyPropertyChanged("IsNextEnabled");
                _installerRootViewModel.IsNextEnabled = value;
                _installerRootViewModel.IsNextVisible = _isNextButtonEnable;
            }
        }

        /// <summary>
        /// Unlike Back and Next, the flag goes only to the root's IsCancelVisible, and the
        /// notification comes after that update.
        /// </summary>
        public bool IsCancelEnabled
        {
            get
            {
                _installerRootViewModel.IsCancelVisible = _isCancelButtonEnable;
                return _isCancelButtonEnable;
            }

            set
            {
                _isCancelButtonEnable = value;
                _installerRootViewModel.IsCancelVisible = _isCancelButtonEnable;
                NotifyPropertyChanged("IsCancelEnabled");
            }
        }

        public Visibility IsNextVisible
        {
            get { return _isNextButtonVisible; }
            set
            {
                _isNextButtonVisible = value;
                NotifyPropertyChanged("IsNextVisible");
            }
        }

        public Visibility IsBackVisible
        {
            get { return _isBackButtonVisible; }
            set
            {
                _isBackButtonVisible = value;
                NotifyPropertyChanged("IsBackVisible");
            }
        }

        public Visibility IsInstallVisible
        {
            get { return _isInstallButtonVisible; }
            set
            {
                _isInstallButtonVisible = value;
                NotifyPropertyChanged("IsInstallVisible");
            }
        }

        /// <summary>
        /// The root's IsFinishEnabled becomes true only for Visible; Hidden and Collapsed both give
        /// false.
        /// </summary>
        public Visibility IsFinishVisible
        {
            get { return _isFinishButtonVisible; }
            set
            {
                _isFinishButtonVisible = value;
                NotifyPropertyChanged("IsFinishVisible");
                _installerRootViewModel.IsFinishEnabled = value == Visibility.Visible;
            }
        }

        public static string SelectedCulture { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Applied in the order back, cancel, next; each assignment raises its own notification and
        /// updates the root in turn. Example: (true, false, true) leaves Back and Cancel enabled
        /// and Next disabled.
        /// </summary>
        public void EnableDisableButtons(bool btnBack, bool btnNext, bool btnCancel)
        {
            IsBackEnabled = btnBack;
            IsCancelEnabled = btnCancel;
            IsNextEnabled = btnNext;
        }

        /// <summary>
        /// Only btnNext is required. A call with Visibility.Collapsed alone hides Next, Install and
        /// Finish, sets the root's IsFinishEnabled to false and shows Back.
        /// </summary>
        public void VisibilityOfButtons(Visibility btnNext, Visibility btnInstall = Visibility.Collapsed, Visibility btnFinish = Visibility.Collapsed, Visibility btnBack = Visibility.Visible)
        {
            IsNextVisible = btnNext;
            IsInstallVisible = btnInstall;
            IsFinishVisible = btnFinish;
            IsBackVisible = btnBack;
        }

        /// <summary>
        /// Calls Thread.Abort on whichever thread runs the command, which raises
        /// ThreadAbortException there instead of returning.
        /// </summary>
        private void OnClickCancelAndFinish()
        {
            Thread.CurrentThread.Abort();
        }


        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
