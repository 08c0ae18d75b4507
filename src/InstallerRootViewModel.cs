using System;
using System.ComponentModel;
using System.Windows;

namespace InstallerViewModel
{
    /// <summary>
    /// View model of the main window, shared by every screen. The screens' footers mirror their
    /// buttons into it, and VisibilityOfViews switches between the current screen and the error
    /// screen.
    /// </summary>
    public class InstallerRootViewModel : INotifyPropertyChanged
    {
        #region Fields

        private bool _isBackVisible;
        private bool _isBackEnabled;
        private bool _isNextVisible;
        private bool _isNextEnabled;
        private bool _isCancelVisible;
        private bool _isFinishEnabled;
        private volatile bool _isBackGroundHalt;
        private Visibility _screenViewVisibility;
        private Visibility _errorViewVisibility;

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Button Properties

        public bool IsBackVisible
        {
            get { return _isBackVisible; }
            set
            {
                _isBackVisible = value;
                NotifyPropertyChanged("IsBackVisible");
            }
        }

        public bool IsBackEnabled
        {
            get { return _isBackEnabled; }
            set
            {
                _isBackEnabled = value;
                NotifyPropertyChanged("IsBackEnabled");
            }
        }

        public bool IsNextVisible
        {
            get { return _isNextVisible; }
            set
            {
                _isNextVisible = value;
                NotifyPropertyChanged("IsNextVisible");
            }
        }

        public bool IsNextEnabled
        {
            get { return _isNextEnabled; }
            set
            {
                _isNextEnabled = value;
                NotifyPropertyChanged("IsNextEnabled");
            }
        }

        public bool IsCancelVisible
        {
            get { return _isCancelVisible; }
            set
            {
                _isCancelVisible = value;
                NotifyPropertyChanged("IsCancelVisible");
            }
        }

        public bool IsFinishEnabled
        {
            get { return _isFinishEnabled; }
            set
            {
                _isFinishEnabled = value;
                NotifyPropertyChanged("IsFinishEnabled");
            }
        }

        #endregion

        #region View Properties

        /// <summary>
        /// Visibility of the current screen's view.
        /// </summary>
        public Visibility ScreenViewVisibility
        {
            get { return _screenViewVisibility; }
            set
            {
                _screenViewVisibility = value;
                NotifyPropertyChanged("ScreenViewVisibility");
            }
        }

        /// <summary>
        /// Visibility of the error screen's view.
        /// </summary>
        public Visibility ErrorViewVisibility
        {
            get { return _errorViewVisibility; }
            set
            {
                _errorViewVisibility = value;
                NotifyPropertyChanged("ErrorViewVisibility");
            }
        }

        #endregion

        #region Wizard State

        public bool IsOtherNetworkSelected { get; set; }

        /// <summary>
        /// While set, the screens' background workers wait before their next step.
        /// </summary>
        public bool IsBackGroundHalt
        {
            get { return _isBackGroundHalt; }
            set { _isBackGroundHalt = value; }
        }

        public bool IsNextClicked { get; set; }
        public bool SelectedWiFiPrivacy { get; set; }
        public string SelectedtNetworkType { get; set; }

        #endregion

        #region Network Address Fields

        /// <summary>
        /// What the network address screen binds: automatic addressing, or a static address with its
        /// mask and gateway.
        /// </summary>
        public bool IsAutomaticAddress { get; set; }
        public string StaticIPAddress { get; set; }
        public string SubnetMask { get; set; }
        public string DefaultGateway { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Shows or hides the current screen's view and the error view.
        /// </summary>
        public void VisibilityOfViews(Visibility screenView, Visibility errorView)
        {
            ScreenViewVisibility = screenView;
            ErrorViewVisibility = errorView;
        }

        /// <summary>
        /// Resets the network address fields: automatic addressing, no static address.
        /// </summary>
        public void FillDefaultValuesForIPFields()
        {
            IsAutomaticAddress = true;
            StaticIPAddress = string.Empty;
            SubnetMask = string.Empty;
            DefaultGateway = string.Empty;
        }

        private void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
