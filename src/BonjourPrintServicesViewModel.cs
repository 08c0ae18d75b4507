/*
 * Backs the print services agreement page. The constructor builds its own footer and applies the
 * agreement rule once, and the agreement command reapplies it each time it runs. Next is enabled
 * only while the shared AgreementChecked flag is true; Back stays disabled and Cancel enabled
 * either way.
 */
using System.ComponentModel;
using System.Windows.Input;
using MvvmFramework.Command;

namespace InstallerViewModel
{
    public class BonjourPrintServicesViewModel : INotifyPropertyChanged
    {
        private readonly ICommand _cmdOnCheckAgreement;
        private readonly InstallerRootFooterViewModel _installerRootFooterViewModel;
        private readonly InstallerRootViewModel _installerRootViewModel;

        public BonjourPrintServicesViewModel(InstallerRootViewModel installerRootViewModel)
        {
            _installerRootViewModel = installerRootViewModel;
            _cmdOnCheckAgreement = new RelayCommand(OnCheckAgreement);

            _installerRootFooterViewModel = new InstallerRootFooterViewModel(_installerRootViewModel);
            OnCheckAgreement();
        }

        public ICommand CommandAgreement
        {
            get { return _cmdOnCheckAgreement; }
        }

        /// <summary>
        /// Static, so the value outlives any single instance; a page built after the flag was set
        /// starts with Next already enabled.
        /// </summary>
        public static bool AgreementChecked { get; set; }

        /// <summary>
        /// Reads the flag but never sets it, so whatever toggles it must do so before this command
        /// runs.
        /// </summary>
        private void OnCheckAgreement()
        {
            if (AgreementChecked)
            {
                _installerRootFooterViewModel.EnableDisableButtons(false, true, true);
            }
            else
            {
                _installerRootFooterViewModel.EnableDisableButtons(false, false, true);
            }
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    public event PropertyChangedEventHandler PropertyChanged;

    public InstallerRootFooterViewModel GetButtonPanalObject()
        {
            return _installerRootFooterViewModel;
        }

        
    }
}
