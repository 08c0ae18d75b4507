/*
 * Drives each wizard screen's view model the way a user would, then checks the buttons, messages
 * and stored choices the screen leaves behind. Every test uses the Root and Error view models from
 * the WizardTest base, so the footers and the error screen can be asserted from outside. Screens
 * that talk to the printer are built inside Run. Their printer is UsbPrinter, and UsePrinter is
 * called with its printer-file attribute names (sku, attached, stopsAnsweringIn). Many tests open
 * an earlier screen first because later screens read choices that earlier ones stored in static
 * providers such as BNCDataProvider and GlobalSettingsProvider.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using BNCModel;
using BNCModel.BNCModelInitialization;
using BNCModel.Utilities;
using Printer;
using Xunit;

namespace InstallerViewModel.Tests
{
    /// <summary>
    /// One test for each thing a user does in the wizard, through the screens as the start joins
    /// them.
    /// </summary>
    public class JobTests : WizardTest
    {
        [Fact]
        public void Welcome_ShowsOnlyInstallAndTheRootMirrorsTheButtons()
        {
            // Building the welcome screen is enough to set the root's buttons, so the root asserts
            // below check that the footer mirrors its state into the shared root on construction.
            var footer = new SyranexPrinterInstallationViewModel(Root).GetButtonPanalObject();

            Assert.False(Root.IsBackEnabled);
            Assert.True(Root.IsNextEnabled);
            Assert.True(Root.IsCancelVisible);
            Assert.False(Root.IsFinishEnabled);
            // The welcome footer shows Install in place of Next, while the root still reports Next
            // enabled, because the root keeps one flag for whichever forward button is showing.
            Assert.Equal(new[] {Visibility.Collapsed, Visibility.Visible, Visibility.Collapsed, Visibility.Collapsed},
                new[] {footer.IsNextVisible, footer.IsInstallVisible, footer.IsFinishVisible, footer.IsBackVisible});
            Assert.Equal(new[] {false, true, true}, new[] {footer.IsBackEnabled, footer.IsNextEnabled, footer.IsCancelEnabled});
            Assert.Equal(Visibility.Visible, Root.ScreenViewVisibility);
            Assert.Equal(Visibility.Collapsed, Root.ErrorViewVisibility);
        }

        [Fact]
        public void BonjourAgreement_NextFollowsTheAgreementAndOutlivesTheScreen()
        {
            // The agreement footer starts with Next off, because nothing has been agreed yet.
            var agreement = new BonjourPrintServicesViewModel(Root);
            var footer = agreement.GetButtonPanalObject();
            Assert.False(footer.IsNextEnabled);

            // AgreementChecked is static, so the command reads the flag rather than a checkbox on
            // this instance; Execute must run after the flag changes for the footer to follow it.
            BonjourPrintServicesViewModel.AgreementChecked = true;
            agreement.CommandAgreement.Execute(null);
            Assert.Equal(new[] {false, true, true}, new[] {footer.IsBackEnabled, footer.IsNextEnabled, footer.IsCancelEnabled});

            BonjourPrintServicesViewModel.AgreementChecked = false;
            agreement.CommandAgreement.Execute(null);
            Assert.False(footer.IsNextEnabled);

            BonjourPrintServicesViewModel.AgreementChecked = true;
            // A fresh instance sees the static flag still set and opens with Next already on,
            // which is what lets the agreement outlive the screen when the user goes back and
            // forth.
            Assert.True(new BonjourPrintServicesViewModel(Root).GetButtonPanalObject().IsNextEnabled);
        }

        [Fact]
        public void AboutBonjour_LeavesOnlyNextOff()
        {
            var footer = new AboutBonjourViewModel(Root).GetButtonPanalObject();

            // Back, Next and Cancel are in that order here, as in the other footer asserts; this
            // screen is informational and only Next stays off.
            Assert.Equal(new[] {true, false, true}, new[] {footer.IsBackEnabled, footer.IsNextEnabled, footer.IsCancelEnabled});
        }

        [Fact]
        public void SystemCheck_FindsThePrinterOverUsbAndReadsIt()
        {
            // The sku answer comes from the printer file through UsbPrinter.ReadSkuModel, so the
            // model stored at the end must match this value.
            UsePrinter("printer", "sku", "SX-B500-LAN");

            var check = Run(() => new SystemCheckViewModel(Root, Error));

            Assert.Equal(Constants.PrinterCheckingComp, check.CheckingPrinterMessage);
            Assert.Equal(Visibility.Visible, check.ProgressSuccessImageVisibility);
            Assert.Equal(Visibility.Collapsed, check.ProgressWarningVisibility);
            // The check makes three steps, so reaching 100 percent goes with the formatted output
            // "3 of 3" checked on the next line.
            Assert.Equal(100, check.ProgressPercentage);
            Assert.Equal(string.Format(Constants.InProgressOf, 3, 3), check.Output);
            Assert.True(check.GetButtonPanalObject().IsNextEnabled);
            Assert.Equal("SX-B500-LAN", BNCDataProvider.SKUModel);
            // The firmware value is not set by this test; ReadFirmwareVersion parses it with the
            // invariant culture, so 1.5 holds whatever the machine's locale.
            Assert.Equal(1.5, BNCDataProvider.FirmwareVersion);
        }

        [Fact]
        public void PrinterModel_ListsTheShippedPrintersAndStoresTheSelection()
        {
            var model = new SelectYourPrinterModelViewModel(Root);
            Assert.Equal(new[] {"Syranex H200", "Syranex H300"}, model.HandheldPrintersList);
            Assert.Equal(new[] {"Syranex B400", "Syranex B500"}, model.BenchtopPrintersList);
            Assert.Equal("Syranex H200", model.PrinterSelected);
            // With no selection yet, the first handheld model is the default, and the image path
            // is built from its short model name.
            Assert.Equal(new[] {"Images/H200.png", "Syranex H200"}, model.PrinterImageData);

            model.PrinterSelected = "Syranex B400";
            Assert.Equal("Syranex B400", model.PrinterSelected);
            // Setting the selection also fills the global install settings: the driver name adds "
            // Driver" and the setup file is the model name without its space plus ".inf".
            Assert.Equal(new[] {"Syranex B400", "Syranex B400 Driver", "SyranexB400.inf"},
                new[] {GlobalSettingsProvider.InstallPrinterName, GlobalSettingsProvider.InstallDriverName, GlobalSettingsProvider.InstallInfFileName});
            // Passing "Icon" puts that suffix after the short model name, which turns
            // Images/B400.png into Images/B400_Icon.png.
            model.BindSelectedPrinterImage("Icon");
            Assert.Equal("Images/B400_Icon.png", model.PrinterImageData[0]);
            int lastHandheld;
            // The out value 1 is the last index of the two-item handheld list, and true marks that
            // the selected model is a benchtop one.
            Assert.True(model.BenchtopPrintersCountEnd(out lastHandheld));
            Assert.Equal(1, lastHandheld);
            Assert.False(model.HandheldPrinterCountEnd());

            // A new instance opens on B400 because the selection lives in static settings and not
            // in the view model.
            Assert.Equal("Syranex B400", new SelectYourPrinterModelViewModel(Root).PrinterSelected);
        }

        [Fact]
        public void SettingUpPrinter_InstallsTheChosenDriverAndPrinter()
        {
            var model = new SelectYourPrinterModelViewModel(Root) {PrinterSelected = "Syranex B500"};
            Assert.Equal("Syranex B500", model.PrinterSelected);

            var setUp = Run(() => new SettingUpPrinterViewModel(Root, Error));

            // PrintSystem.AddPrinter throws unless the driver was installed first, so finding the
            // printer proves InstallDriver ran before it. Single also holds across tests, because
            // AddPrinter replaces any printer of the same name.
            var added = PrintSystem.Printers.Single(printer => printer.Name == "Syranex B500");
            // USB001 is the port UsbPrinter.ReadPort answered, handed on to AddPrinter unchanged.
            Assert.Equal(new[] {"Syranex B500 Driver", "SyranexB500.inf", "USB001"}, new[] {added.DriverName, added.SetupFile, added.Port});
            Assert.Equal(100, setUp.ProgressPercentage);
            Assert.Equal("Printer_Added", setUp.ProgressStatusMessage);
            Assert.Equal(Visibility.Visible, setUp.ProgressSuccessImageVisibility);
            Assert.True(setUp.GetButtonPanalObject().IsNextEnabled);
            Assert.Equal(Visibility.Collapsed, Root.ErrorViewVisibility);
        }

        [Fact]
        public void WiFiScan_ListsTheNetworksAndKeepsTheChoiceOnReturn()
        {
            var scan = ScanAndChoose("Corp");

            // The rows keep the order of the networks in the printer file, and the privacy and
            // signal columns follow that same order.
            Assert.Equal(new[] {"Office", "Corp", "Lobby"}, scan.GridData.Select(row => row.NetworkName));
            Assert.Equal(new[] {1, 2, 0}, scan.GridData.Select(row => row.Privacy));
            Assert.Equal(new[] {-62, 48, -30}, scan.GridData.Select(row => row.Signal));
            Assert.Equal("Corp", BNCDataProvider.CurrentSelectedWiFiList["SSID"]);
            // Choosing Corp marks the root as needing privacy details and as an enterprise
            // network; the settings screen uses these to pick its grid.
            Assert.True(Root.SelectedWiFiPrivacy);
            Assert.Equal(Constants.Enterprise, Root.SelectedtNetworkType);
            Assert.True(scan.GetButtonPanalObject().IsNextEnabled);

            // With attached set to false, UsbPrinter.Find returns null. The returning screen
            // therefore cannot rescan, so its three rows and selected index 1 (Corp, the second
            // row) must come from what the first scan stored.
            UsePrinter("printer", "attached", "false");
            var back = new WirelessNetworkScanViewModel(Root, Error);
            Assert.Equal(3, back.GridData.Count);
            Assert.Equal(1, back.SelectedGridIndex);
            Assert.Equal(Visibility.Visible, back.GrdNetworkScannedVisibility);
            Assert.True(back.GetButtonPanalObject().IsNextEnabled);
        }

        [Fact]
        public void WiFiSettings_ListedPersonalNetwork_StoresOnlyAValidPasskey()
        {
            ScanAndChoose("Office");
            var settings = OpenWiFiSettings();
            var footer = settings.GetButtonPanalObject();
            // Office is a personal network in the scan, so the settings screen shows the personal
            // grid and keeps Next off until a passkey is typed.
            Assert.Equal(Constants.Personal, settings.GetCurrentGridToDisplay());
            Assert.Equal(Visibility.Visible, settings.GrdPersonalNetworkVisibility);
            Assert.False(footer.IsNextEnabled);

            settings.PersonalNWPasskey = "office-key-2026";
            Assert.True(footer.IsNextEnabled);
            // A five-character passkey turns Next off, yet the stored passkey stays the last valid
            // one, because only valid passkeys are saved.
            settings.PersonalNWPasskey = "short";
            Assert.False(footer.IsNextEnabled);
            Assert.Equal("office-key-2026", BNCDataProvider.CurrentPasskeyEntered);
        }

        [Fact]
        public void WiFiSettings_ListedEnterpriseNetwork_ShowsAndRequiresTheTypesFields()
        {
            ScanAndChoose("Corp");
            var settings = OpenWiFiSettings();
            var footer = settings.GetButtonPanalObject();
            Assert.Equal(Constants.Enterprise, settings.GetCurrentGridToDisplay());
            // Corp's default authentication is EAP-TLS, which asks for a client certificate and no
            // password.
            Assert.Equal("EAP-TLS", settings.EnterpriseAuthenticationTypeSelected);
            Assert.Equal(Visibility.Collapsed, settings.PasswordControlsVisibility);
            Assert.Equal(Visibility.Visible, settings.ClientCertificateControlsVisibility);

            // PEAP shows identity, password and an optional CA certificate, so a user name alone
            // leaves Next off until the password follows.
            settings.EnterpriseAuthenticationTypeSelected = "EAP-PEAP-MS-CHAP-V2";
            Assert.Equal(new[] {Visibility.Visible, Visibility.Visible, Visibility.Collapsed, Visibility.Collapsed},
                new[] {settings.IdentityControlsVisibility, settings.PasswordControlsVisibility, settings.ClientCertificateControlsVisibility, settings.PrivateKeyControlsVisibility});
            Assert.Equal(new[] {Visibility.Visible, Visibility.Visible}, new[] {settings.CACertificateControlsVisibility, settings.CACertificateControlsOptionalVisibility});
            settings.EnterpriseUserName = "alice";
            Assert.False(footer.IsNextEnabled);
            settings.EnterprisePassword = "corp-secret";
            Assert.True(footer.IsNextEnabled);

            // Switching the authentication type clears the user name and password, so Next turns
            // off even though both were valid for the previous type.
            settings.EnterpriseAuthenticationTypeSelected = "EAP-TTLS-MS-CHAP-V2";
            Assert.Equal(string.Empty, settings.EnterpriseUserName);
            Assert.Equal(string.Empty, settings.EnterprisePassword);
            Assert.False(footer.IsNextEnabled);

            settings.EnterpriseAuthenticationTypeSelected = "EAP-TTLS-PAP";
            settings.EnterpriseUserName = "alice";
            settings.EnterprisePassword = "corp-secret";
            Assert.True(footer.IsNextEnabled);
        }

        [Fact]
        public void WiFiSettings_TypedInPersonalNetwork_GatesNextAndComesBack()
        {
            ScanAndChoose("Office");
            // This flag on the shared root is what makes the settings screen offer a typed-in
            // network in place of the scanned one.
            Root.IsOtherNetworkSelected = true;
            var settings = OpenWiFiSettings();
            var footer = settings.GetButtonPanalObject();
            // The command records its grid as the focused one, which the base class exposes as
            // FocusedGrid.
            settings.CommandOtherPersonal.Execute(null);
            Assert.Equal(Constants.OthersPersonal, FocusedGrid);
            Assert.Equal(Visibility.Visible, settings.GrdOtherPersonalNetworkVisibility);

            // A name alone enables Next, because the default security type asks for no passkey;
            // choosing WPA2 Personal then requires one.
            settings.TxtOPersonalNWName = "Home";
            Assert.True(footer.IsNextEnabled);
            settings.PersonalSecurityTypeSelected = "WPA2 Personal";
            Assert.False(footer.IsNextEnabled);
            settings.OtherPersonalNWPasskey = "home-key-123";
            Assert.True(footer.IsNextEnabled);
            Assert.Equal("home-key-123", BNCDataProvider.CurrentPasskeyEntered);

            // Reopening the screen restores the typed-in grid, name and security type from stored
            // state, so a user who comes back finds their entries.
            var again = OpenWiFiSettings();
            Assert.Equal(Constants.OthersPersonal, again.GetCurrentGridToDisplay());
            Assert.Equal("Home", again.TxtOPersonalNWName);
            Assert.Equal("WPA2 Personal", again.PersonalSecurityTypeSelected);
        }

        [Fact]
        public void WiFiSettings_TypedInEnterpriseNetwork_GatesNextAndComesBackWithItsUserName()
        {
            ScanAndChoose("Office");
            Root.IsOtherNetworkSelected = true;
            var settings = OpenWiFiSettings();
            var footer = settings.GetButtonPanalObject();
            settings.CommandOtherEnterprise.Execute(null);
            Assert.Equal(Constants.OthersEnterprise, FocusedGrid);
            Assert.Equal(Visibility.Visible, settings.GrdOtherEnterpriseNetworkVisibility);

            settings.EnterpriseAuthenticationTypeSelected = "EAP-PEAP-MS-CHAP-V2";
            settings.EnterpriseUserName = "bob";
            settings.EnterprisePassword = "lab-secret";
            // Complete credentials still leave Next off until the network name is typed.
            Assert.False(footer.IsNextEnabled);
            settings.TxtOEnterpriseNWName = "Lab";
            Assert.True(footer.IsNextEnabled);

            var again = OpenWiFiSettings();
            Assert.Equal(Constants.OthersEnterprise, again.GetCurrentGridToDisplay());
            Assert.Equal("Lab", again.TxtOEnterpriseNWName);
            Assert.Equal("EAP-PEAP-MS-CHAP-V2", again.EnterpriseAuthenticationTypeSelected);
            // The security type was never set in this test, so WPA Enterprise is the stored
            // default for a typed-in enterprise network.
            Assert.Equal("WPA Enterprise", again.EnterpriseSecurityTypeSelected);
            Assert.Equal("bob", again.EnterpriseUserName);
        }

        [Fact]
        public void CertificateFiles_APfxEnablesThePrivateKeyPasswordAnotherFileThePrivateKey()
        {
            ScanAndChoose("Corp");
            var settings = OpenWiFiSettings();
            var footer = settings.GetButtonPanalObject();
            settings.EnterpriseUserName = "alice";

            // A .pfx file carries its own private key, so the screen asks for that key's password
            // and disables the separate private key file.
            settings.TxtClientCirtificate = "/certs/alice.pfx";
            Assert.True(settings.PrivateKeyPasswordEnabled);
            Assert.False(settings.ClientPrivateKeyEnabled);
            Assert.True(footer.IsNextEnabled);

            settings.TxtClientCirtificate = "/certs/alice.crt";
            Assert.False(settings.PrivateKeyPasswordEnabled);
            Assert.True(settings.ClientPrivateKeyEnabled);
            // Moving from .pfx to .crt clears the private key password once, so a password meant
            // for the old file is not kept.
            Assert.Equal(1, PasswordClears);
            Assert.False(footer.IsNextEnabled);
            settings.TxtClientPrivateKey = "/certs/alice.key";
            Assert.True(footer.IsNextEnabled);
        }

        [Theory]
        [InlineData("Wired", "Ethernet_Connection_Checking_Comp")]
        [InlineData("Wireless", "WiFi_Connection_Checking_Comp")]
        public void VerifyingConnection_JoinsTheChosenConnection(string configType, string message)
        {
            // A wireless check needs a chosen network and a valid passkey stored first; a wired
            // check needs neither.
            if (configType == "Wireless")
            {
                ScanAndChoose("Office");
                OpenWiFiSettings().PersonalNWPasskey = "office-key-2026";
            }
            // The config type is set after the screens above, so the verification reads it only
            // when it is built inside Run.
            GlobalSettingsProvider.SelectedConfigType = configType;

            var verify = Run(() => new VerifyingConnectionViewModel(Root, Error));

            Assert.Equal("Connection_Established", verify.ProgressStatusMessage);
            Assert.Equal(message, verify.CheckingPrinterMessage);
            Assert.Equal(Visibility.Visible, verify.ProgressSuccessImageVisibility);
            Assert.True(verify.GetButtonPanalObject().IsNextEnabled);
            Assert.Equal(Visibility.Collapsed, Root.ErrorViewVisibility);
        }

        [Fact]
        public void ErrorScreen_UsbFailureDuringTheSystemCheck_AfterTheConnectionErrorScreen()
        {
            // UsbPrinter.Answer throws TimeoutException only for the workflow named here. This
            // first run therefore fails adding the printer, and it leaves the error screen with
            // its third message line collapsed.
            UsePrinter("printer", "stopsAnsweringIn", "AddPrinterFlow");
            Assert.NotNull(new SelectYourPrinterModelViewModel(Root).PrinterSelected);
            Run(() => new SettingUpPrinterViewModel(Root, Error));
            Assert.Equal(Visibility.Collapsed, Error.ErrorMessage3Visibility);
            // Only the printer file's workflow name changes, so this run fails in the system check
            // and must bring the third line back on its own.
            UsePrinter("printer", "stopsAnsweringIn", "USBWorkFlow");

            var check = Run(() => new SystemCheckViewModel(Root, Error));

            Assert.Equal(Visibility.Visible, Root.ErrorViewVisibility);
            Assert.False(Root.IsNextEnabled);
            Assert.Equal(Visibility.Collapsed, check.ProgressSuccessImageVisibility);
            Assert.Equal(new[] {"Check_Printer_Status_Failed", "USB_Error_Header", "USB_Error_Message1", "USB_Error_Message2", "Click_Back_To_Try_Again"},
                new[] {Error.ErrorHeadLine, Error.ErrorSubLine, Error.ErrorMessageLine1, Error.ErrorMessageLine2, Error.ErrorMessageLine3});
            Assert.Equal(new[] {Visibility.Visible, Visibility.Visible}, new[] {Error.ErrorMessage2Visibility, Error.ErrorMessage3Visibility});
            Assert.Equal("USB_Error_Note", Error.ErrorNote);
            Assert.Equal(Visibility.Visible, Error.ErrorNoteVisibility);
            // Current and next view both name the system check, so Back from the error screen
            // retries the check.
            Assert.Equal(new[] {Constants.SystemCheckView, Constants.SystemCheckView}, new[] {Error.CurrentViewName, Error.NextViewName});
            var footer = Error.GetButtonPanalObject();
            // On the error screen only Next is off, so the user can go back or cancel.
            Assert.Equal(new[] {true, false, true}, new[] {footer.IsBackEnabled, footer.IsNextEnabled, footer.IsCancelEnabled});
        }

        [Fact]
        public void Footer_CommandCloseAbortsTheThreadItRunsOn()
        {
            var footer = new InstallerRootFooterViewModel(Root);
            var aborted = false;
            var reached = false;
            // The command runs on its own thread because it aborts the thread it runs on, which
            // would otherwise end the test runner's thread.
            var thread = new Thread(() =>
            {
                try
                {
                    footer.CommandClose.Execute(null);
                    reached = true;
                }
                catch (ThreadAbortException)
                {
                    // The abort is raised again when this catch block ends, so the thread still
                    // stops here after setting the flag.
                    aborted = true;
                }
            });

            thread.Start();

            // The ten-second join makes a command that never returns fail the test rather than
            // hang it.
            Assert.True(thread.Join(TimeSpan.FromSeconds(10)));
            Assert.True(aborted);
            // Reached stays false, which shows Execute did not return normally.
            Assert.False(reached);
        }
    }
}
