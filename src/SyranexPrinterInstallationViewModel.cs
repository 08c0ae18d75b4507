/*
 * Sets up the install page footer. Back is disabled and hidden, Next is enabled but hidden,
 * Install is shown, Finish is hidden with the root's IsFinishEnabled false, and Cancel is enabled.
 */
using System.Windows;

namespace InstallerViewModel
{
    public class SyranexPrinterInstallationViewModel
    {
        private readonly InstallerRootFooterViewModel _installerRootFooterViewModel;
        private readonly InstallerRootViewModel _installerRootViewModel;

        public SyranexPrinterInstallationViewModel(InstallerRootViewModel installerRootViewModel)
        {
            _installerRootViewModel = installerRootViewModel;
            _installerRootFooterViewModel = new InstallerRootFooterViewModel(_installerRootViewModel);
            _installerRootFooterViewModel.EnableDisableButtons(false, true, true);
            _installerRootFooterViewModel.VisibilityOfButtons(Visibility.Collapsed, Visibility.Visible, Visibility.Collapsed, Visibility.Collapsed);
            // Runs after the footer setup, and goes to the shared root passed in rather than to
            // the footer.
            installerRootViewModel.VisibilityOfViews(Visibility.Visible, Visibility.Collapsed);
        }

        public InstallerRootFooterViewModel GetButtonPanalObject()
        {
            return _installerRootFooterViewModel;
        }
    }
}
