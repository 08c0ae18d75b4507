/*
 * Gives the about page its own footer panel, tied to the shared root view model. Back and Cancel
 * are enabled and Next is disabled from construction onward, and GetButtonPanalObject hands that
 * panel out.
 */
using BNCModel.Utilities;

namespace InstallerViewModel
{
    public class AboutBonjourViewModel
    {
        private readonly InstallerRootFooterViewModel _installerRootFooterViewModel;
        private readonly InstallerRootViewModel _installerRootViewModel;

        public AboutBonjourViewModel(InstallerRootViewModel installerRootViewModel)
        {
            _installerRootViewModel = installerRootViewModel;
            _installerRootFooterViewModel = new InstallerRootFooterViewModel(_installerRootViewModel);
            // The arguments run back, next, cancel.
            _installerRootFooterViewModel.EnableDisableButtons(true, false, true);
        }

        public InstallerRootFooterViewModel GetButtonPanalObject()
        {
            return _installerRootFooterViewModel;
        }
    }
}
