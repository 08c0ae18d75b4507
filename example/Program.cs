/*
 * Walks the installer's view models in wizard order on the console thread, setting by hand what
 * the WPF views would set and printing each screen's state. A UiThread becomes this thread's
 * synchronization context before any screen exists. After each screen that reports progress, Run
 * drains what its worker posts, so the screen's texts are final before Show reads them. The root
 * and the error view model are shared by every screen. Show reads the root's error visibility
 * first and, through its return value, ends the walk with exit code 1 at an error screen or where
 * Next stays off.
 */
using System;
using System.Linq;
using System.Windows;
using BNCModel.BNCModelInitialization;
using InstallerViewModel;

namespace Example
{
    /// <summary>
    /// The start: walks the installer wizard in a console, doing what its WPF views would, against
    /// the printer stand-in. Prints each screen's buttons and main texts, and stops on an error screen
    /// or where Next stays off.
    /// Usage: Example.exe Wired | Wireless ssid passkey
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The limit passed to each UiThread.Run call. A worker still running after 60 seconds
        /// makes Run throw TimeoutException, which nothing here catches.
        /// </summary>
        private static readonly TimeSpan WorkerTimeout = TimeSpan.FromSeconds(60);
        private static UiThread _uiThread;
        private static InstallerRootViewModel _root;
        private static ErrorViewModel _error;

        private static int Main(string[] args)
        {
            // Wired needs only the first argument, and Wireless also needs an SSID and a passkey.
            // For example, "Wireless MyNet" has two arguments and is refused.
            if (args.Length == 0 || (args[0] == "Wireless" && args.Length < 3))
            {
                Console.Error.WriteLine("usage: Example.exe Wired | Wireless ssid passkey");
                // Exit codes: 2 for bad arguments, 1 when Show stops the wizard, 0 when every
                // screen lets it go on.
                return 2;
            }
            // Must come before any view model is built. Its constructor makes it this thread's
            // synchronization context, and workers started later on this thread post their
            // progress and completion handlers to it.
            _uiThread = new UiThread();
            _root = new InstallerRootViewModel();
            // The same error view model goes to each screen that takes one, and Show reads its
            // texts when the root shows the error view.
            _error = new ErrorViewModel(_root);

            var welcome = new SyranexPrinterInstallationViewModel(_root);
            Show("Welcome", welcome.GetButtonPanalObject());

            var agreement = new BonjourPrintServicesViewModel(_root);
            // A static flag, set before the command runs, as ticking the view's check box would
            // set it.
            BonjourPrintServicesViewModel.AgreementChecked = true;
            agreement.CommandAgreement.Execute(null);
            Show("Bonjour agreement", agreement.GetButtonPanalObject(), "AgreementChecked: True");

            Show("About Bonjour", new AboutBonjourViewModel(_root).GetButtonPanalObject());

            var check = new SystemCheckViewModel(_root, _error);
            // Blocks until the system check's worker has finished and its completion handler has
            // run, so the messages read below are its last ones.
            _uiThread.Run(WorkerTimeout);
            // The warning line is built only when the warning is visible. Otherwise it is null,
            // and Show skips null texts.
            if (!Show("System check", check.GetButtonPanalObject(), check.CheckingPrinterMessage, "Status: " + check.ProgressStatusMessage,
                    check.ProgressWarningVisibility == Visibility.Visible ? "Warning: " + check.ProgressWarningMessage + ", " + check.ProgressInformationMessage : null))
                return 1;

            var model = new SelectYourPrinterModelViewModel(_root);
            if (!Show("Printer model", model.GetButtonPanalObject(), "Handheld: " + string.Join(", ", model.HandheldPrintersList),
                    "Benchtop: " + string.Join(", ", model.BenchtopPrintersList), "Selected: " + model.PrinterSelected + " (" + model.PrinterImageData[0] + ")"))
                return 1;

            var setUp = new SettingUpPrinterViewModel(_root, _error);
            _uiThread.Run(WorkerTimeout);
            if (!Show("Printer set-up", setUp.GetButtonPanalObject(), setUp.CheckingPrinterMessage, "Status: " + setUp.ProgressStatusMessage))
                return 1;

            // Stored before the Wi-Fi and connection-check screens are built. The value is the
            // first argument as given.
            GlobalSettingsProvider.SelectedConfigType = args[0];
            Console.WriteLine("Connection type: " + args[0]);
            if (args[0] == "Wireless")
            {
                var scan = new WirelessNetworkScanViewModel(_root, _error);
                _uiThread.Run(WorkerTimeout);
                // FindIndex gives -1 when no scanned network has the SSID from the command line.
                scan.SelectedGridIndex = scan.GridData.ToList().FindIndex(row => row.NetworkName == args[1]);
                scan.ChangeTheImagesSelected();
                if (!Show("Wi-Fi scan", scan.GetButtonPanalObject(), scan.GridData.Select(row => "Network: " + row.NetworkName + ", privacy " + row.Privacy + ", signal " + row.Signal).ToArray()))
                    return 1;

                var settings = new WiFiNetworkSettingsViewModel(_root);
                // Both delegates do nothing, because no view exists to take focus or to clear a
                // password box.
                settings.FocusChange = grid => { };
                settings.ClearPassword = () => { };
                settings.PersonalNWPasskey = args[2];
                if (!Show("Wi-Fi settings", settings.GetButtonPanalObject(), "Network: " + settings.SelectedNetworkName, "Security: " + settings.SelectedSecurity))
                    return 1;
            }

            var verify = new VerifyingConnectionViewModel(_root, _error);
            _uiThread.Run(WorkerTimeout);
            if (!Show("Connection check", verify.GetButtonPanalObject(), verify.CheckingPrinterMessage, "Status: " + verify.ProgressStatusMessage))
                return 1;
            Console.WriteLine("The wizard is done.");
            return 0;
        }

        /// <summary>
        /// Prints the screen, or the error screen where the root shows it. False when the wizard
        /// cannot go on from here.
        /// </summary>
        private static bool Show(string title, InstallerRootFooterViewModel footer, params string[] texts)
        {
            // The error screen takes precedence over the screen just built. The title is kept only
            // to say after which screen the error appeared.
            if (_root.ErrorViewVisibility == Visibility.Visible)
            {
                Console.WriteLine("== Error screen (after " + title + ")");
                Console.WriteLine("  " + _error.ErrorHeadLine + ": " + _error.ErrorSubLine);
                Console.WriteLine("  " + _error.ErrorMessageLine1);
                if (_error.ErrorMessage2Visibility == Visibility.Visible)
                    Console.WriteLine("  " + _error.ErrorMessageLine2);
                if (_error.ErrorMessage3Visibility == Visibility.Visible)
                    Console.WriteLine("  " + _error.ErrorMessageLine3);
                if (_error.ErrorNoteVisibility == Visibility.Visible)
                    Console.WriteLine("  Note: " + _error.ErrorNote);
                // The error's current view and next view names, printed as "current -> next".
                Console.WriteLine("  " + _error.CurrentViewName + " -> " + _error.NextViewName);
                PrintButtons(_error.GetButtonPanalObject());
                return false;
            }
            Console.WriteLine("== " + title);
            foreach (var text in texts.Where(text => text != null))
                Console.WriteLine("  " + text);
            PrintButtons(footer);
            // Whether the wizard goes on depends only on Next being enabled. Next being visible
            // does not matter.
            return footer.IsNextEnabled;
        }

        private static void PrintButtons(InstallerRootFooterViewModel footer)
        {
            // A hidden button leaves null in its slot, and the join drops those slots. For
            // example, with only Back and Next visible, this prints "Buttons shown: Back, Next".
            var shown = new[]
            {
                footer.IsBackVisible == Visibility.Visible ? "Back" : null, footer.IsNextVisible == Visibility.Visible ? "Next" : null,
                footer.IsInstallVisible == Visibility.Visible ? "Install" : null, footer.IsFinishVisible == Visibility.Visible ? "Finish" : null
            };
            Console.WriteLine("  Buttons shown: " + string.Join(", ", shown.Where(button => button != null)) + "; Back " + OnOff(footer.IsBackEnabled)
                              + ", Next " + OnOff(footer.IsNextEnabled) + ", Cancel " + OnOff(footer.IsCancelEnabled));
        }

        private static string OnOff(bool enabled)
        {
            return enabled ? "on" : "off";
        }
    }
}
