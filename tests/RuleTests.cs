/*
 * Tests of the installer wizard's rules and error paths. Each test starts from the base class's
 * reset model statics and sample printer file, and may first rewrite that file with UsePrinter to
 * make the device fail or answer differently. It then builds a screen through Run and checks the
 * screen, the shared Root and Error view models, and the model statics. Wi-Fi tests must call
 * ScanAndChoose before OpenWiFiSettings, so the settings screen sees the chosen network. Root and
 * Error last for the whole test, so a later screen can hide an error that an earlier one raised.
 */
using System.Linq;
using System.Windows;
using System.Xml;
using BNCModel;
using BNCModel.BNCModelInitialization;
using BNCModel.Utilities;
using Printer;
using Xunit;

namespace InstallerViewModel.Tests
{
    /// <summary>
    /// The rules, branches and error paths the jobs rest on.
    /// </summary>
    public class RuleTests : WizardTest
    {
        /// <summary>
        /// Each row gives a security name, a passkey and the expected verdict. WEP 64 takes 5
        /// characters or 10 hex digits, and the spelling without a space is accepted too. WPA takes
        /// 8 to 63 characters or 64 hex digits, so a 7-character key fails and a 64-character key
        /// with a 'g' fails.
        /// </summary>
        [Theory]
        [InlineData("None", null, true)]
        [InlineData("WEP 64", "abcde", true)]
        [InlineData("WEP64", "0123456789", true)]
        [InlineData("WEP 64", "abcdef", false)]
        [InlineData("WEP 64", "012345678g", false)]
        [InlineData("WEP 128", "abcdefghijklm", true)]
        [InlineData("WEP128", "0123456789abcdef0123456789", true)]
        [InlineData("WPA Personal", "1234567", false)]
        [InlineData("WPA2 Personal", "12345678", true)]
        [InlineData("WPA2 Personal", "123456789012345678901234567890123456789012345678901234567890123", true)]
        [InlineData("WPA2 Personal", "0123456789abcdef0123456789abcdef0123456789abcdef0123456789abcdef", true)]
        [InlineData("WPA2 Personal", "0123456789abcdef0123456789abcdef0123456789abcdef0123456789abcdeg", false)]
        [InlineData("WPA2 Personal", "tab\tinside", false)]
        [InlineData("WPA2 Personal", null, false)]
        [InlineData("WPA2 Enterprise", "12345678", false)]
        public void Validator_ChecksThePasskeyAgainstTheSecurity(string security, string passkey, bool valid)
        {
            Assert.Equal(valid, new BNCWiFiSecurityValidator().GetSecurityFromIndexAndValidatePasskey(security, passkey));
        }

        [Fact]
        public void SystemCheck_NoPrinter_WarnsEnablesAllButtonsAndClearsTheModel()
        {
            // The sample printer is marked as not attached.
            UsePrinter("printer", "attached", "false");
            // A stale model is set first, so the assertion below shows that the check clears it.
            BNCDataProvider.SKUModel = "SX-OLD";

            var check = Run(() => new SystemCheckViewModel(Root, Error));

            Assert.Equal(Constants.NoBNCDetected, check.ProgressStatusMessage);
            Assert.Equal(Constants.NoBNCDetectedInformation, check.ProgressWarningMessage);
            Assert.Equal("Connect_Printer_Over_USB", check.ProgressInformationMessage);
            Assert.Equal(Visibility.Visible, check.ProgressWarningVisibility);
            Assert.Equal(Visibility.Visible, check.ProgressSuccessImageVisibility);
            var footer = check.GetButtonPanalObject();
            // Even without a printer, Back, Next and Cancel all stay enabled.
            Assert.Equal(new[] {true, true, true}, new[] {footer.IsBackEnabled, footer.IsNextEnabled, footer.IsCancelEnabled});
            Assert.Null(BNCDataProvider.SKUModel);
            Assert.Equal(Visibility.Collapsed, Root.ErrorViewVisibility);
        }

        [Fact]
        public void SystemCheck_NotInNormalMode_ShowsTheFailureImage()
        {
            // The printer reports that it is not in normal mode.
            UsePrinter("printer", "normalMode", "false");

            var check = Run(() => new SystemCheckViewModel(Root, Error));

            Assert.Equal(Constants.UnableToBootInNormalMode, check.ProgressWarningMessage);
            Assert.Equal("Restart_Printer_In_Normal_Mode", check.ProgressInformationMessage);
            Assert.Equal(Visibility.Visible, check.ProgressFailureImageVisibility);
            Assert.Equal(Visibility.Collapsed, check.ProgressSuccessImageVisibility);
            Assert.Null(BNCDataProvider.SKUModel);
        }

        [Fact]
        public void SystemCheck_UnreadableAnswer_ShowsNoSuccess()
        {
            // An unrecognised firmware answer leaves the check with neither a success image nor
            // Next.
            UsePrinter("printer", "firmware", "unknown");

            var check = Run(() => new SystemCheckViewModel(Root, Error));

            Assert.Equal(Visibility.Collapsed, check.ProgressSuccessImageVisibility);
            Assert.False(check.GetButtonPanalObject().IsNextEnabled);
        }

        [Fact]
        public void SettingUpPrinter_Failures_ShowNoSuccessAndTheDeviceFailureItsErrorScreenUntilItWorksAgain()
        {
            // The printer stops answering in the add-printer flow, but the first run fails earlier
            // because no model is chosen yet.
            UsePrinter("printer", "stopsAnsweringIn", "AddPrinterFlow");
            // With no printer chosen, the print system refuses to install a driver.
            var noDriver = Run(() => new SettingUpPrinterViewModel(Root, Error));
            Assert.Equal(Visibility.Collapsed, noDriver.ProgressSuccessImageVisibility);
            Assert.False(noDriver.GetButtonPanalObject().IsNextEnabled);
            // The selection is made on a throwaway screen, so the runs below rely on it being kept
            // beyond that instance.
            Assert.Equal("Syranex H300", new SelectYourPrinterModelViewModel(Root) {PrinterSelected = "Syranex H300"}.PrinterSelected);

            var setUp = Run(() => new SettingUpPrinterViewModel(Root, Error));

            // The device fault now shows the error view, and no printer entry is left behind.
            Assert.Equal(Visibility.Visible, Root.ErrorViewVisibility);
            Assert.Equal("Connection_Error_Header", Error.ErrorSubLine);
            Assert.Equal(Visibility.Collapsed, setUp.ProgressSuccessImageVisibility);
            Assert.False(Root.IsNextEnabled);
            Assert.DoesNotContain(PrintSystem.Printers, printer => printer.Name == "Syranex H300");

            // Rewriting the unchanged sample makes the printer answer again, and the same Root
            // must lose the error view.
            UsePrinter();
            Run(() => new SettingUpPrinterViewModel(Root, Error));
            Assert.Equal(Visibility.Collapsed, Root.ErrorViewVisibility);
            Assert.Contains(PrintSystem.Printers, printer => printer.Name == "Syranex H300");
        }

        [Fact]
        public void WiFiScan_SelectionMarksOneRowAndNegatesTheOthersSignal()
        {
            var scan = ScanAndChoose("Office");

            // As in ScanAndChoose, the index alone is not trusted to update the rows, so the
            // refresh is called explicitly.
            scan.SelectedGridIndex = 2;
            scan.ChangeTheImagesSelected();

            // Row 2 (Lobby) is chosen. The expected signals show it alone keeping a positive value
            // (30), while the other rows read negative.
            Assert.Equal(new[] {1, 1, 0}, scan.GridData.Select(row => row.Privacy));
            Assert.Equal(new[] {-62, -48, 30}, scan.GridData.Select(row => row.Signal));
            Assert.Equal("Lobby", BNCDataProvider.CurrentSelectedWiFiList["SSID"]);
            // Lobby's privacy value is 0, and the root records it as an open personal network.
            Assert.False(Root.SelectedWiFiPrivacy);
            Assert.Equal(Constants.Personal, Root.SelectedtNetworkType);
        }

        [Fact]
        public void WiFiScan_NoNetworks_LeavesNextOff()
        {
            UsePrinter(printer =>
            {
                // The nodes are copied to a list first, so the loop walks a fixed list while it
                // removes children.
                foreach (var network in printer.SelectNodes("network").Cast<XmlNode>().ToList())
                    printer.RemoveChild(network);
            });

            var scan = ScanAndChoose("Office");

            Assert.Empty(scan.GridData);
            Assert.False(scan.GetButtonPanalObject().IsNextEnabled);
        }

        [Theory]
        [InlineData("stopsAnsweringIn", "Generic_USB_Error_Sub_Line")]
        [InlineData("answersWronglyIn", "Generic_Response_Error_Sub_Line")]
        public void WiFiScan_DeviceFailure_ShowsTheGenericError(string failure, string subLine)
        {
            // The device fault is limited to the scan flow, so the failure comes from the scan
            // itself.
            UsePrinter("printer", failure, "WiFiScanListWorkFlow");

            ScanAndChoose("Office");

            Assert.Equal(Visibility.Visible, Root.ErrorViewVisibility);
            Assert.Equal(subLine, Error.ErrorSubLine);
            // After a generic error, the error screen leads back to the requirement check.
            Assert.Equal(Constants.RequirementCheckView, Error.NextViewName);
        }

        [Fact]
        public void EnterpriseFields_TlsRequiresIdentityCertificateAndKey()
        {
            ScanAndChoose("Corp");
            var settings = OpenWiFiSettings();
            var footer = settings.GetButtonPanalObject();
            // Right after choosing Corp, before any authentication type is set, the identity, key
            // and optional key-password controls are expected to be visible.
            Assert.Equal(new[] {Visibility.Visible, Visibility.Visible, Visibility.Visible},
                new[] {settings.IdentityControlsVisibility, settings.PrivateKeyControlsVisibility, settings.PrivateKeyPasswordControlsOptionalVisibility});

            settings.TxtClientCirtificate = "/certs/alice.crt";
            settings.TxtClientPrivateKey = "/certs/alice.key";
            // A certificate and key alone are not enough; Next waits for the user name too.
            Assert.False(footer.IsNextEnabled);
            settings.EnterpriseUserName = "alice";
            Assert.True(footer.IsNextEnabled);
            // Clearing the certificate turns Next off and also empties the private key field.
            settings.TxtClientCirtificate = string.Empty;
            Assert.False(footer.IsNextEnabled);
            Assert.Equal(string.Empty, settings.TxtClientPrivateKey);
        }

        [Theory]
        [InlineData(1.47, false)]
        [InlineData(1.48, true)]
        public void EnterpriseFields_OfferedFromFirmware148(double firmware, bool offered)
        {
            // The firmware threshold is 1.48, so 1.47 hides the enterprise option and 1.48 shows
            // it.
            BNCDataProvider.FirmwareVersion = firmware;
            ScanAndChoose("Office");

            Assert.Equal(offered, OpenWiFiSettings().EnterpriseNWRBEnabled);
        }

        /// <summary>
        /// Wireless rows name an SSID and a secret. Wired rows pass null for both and fail through
        /// the ethernet element or the printer. The first three rows set only the printer's sku, so
        /// their failure comes from the secret or the network itself.
        /// </summary>
        [Theory]
        [InlineData("Office", "wrong-key-1", "printer", "sku", "SX", "Unable_To_Establish_Connection")]
        [InlineData("Corp", "wrong-secret", "printer", "sku", "SX", "WiFi_ErrorB_SubLine")]
        [InlineData("Lobby", "", "printer", "sku", "SX", "Ethernet_ErrorB_Header")]
        [InlineData("Office", "office-key-2026", "printer", "answersWronglyIn", "WiFiWorkFlow", "Generic_Response_Error_Sub_Line")]
        [InlineData(null, null, "ethernet", "cable", "false", "Ethernet_ErrorA_Header")]
        [InlineData(null, null, "ethernet", "address", "false", "Ethernet_ErrorB_Header")]
        [InlineData(null, null, "printer", "stopsAnsweringIn", "EthernetWorkFlow", "Generic_USB_Error_Sub_Line")]
        public void VerifyingConnection_EachFailureShowsItsErrorScreen(string ssid, string secret, string element, string attribute, string value, string subLine)
        {
            UsePrinter(element, attribute, value);
            if (ssid != null)
            {
                ScanAndChoose(ssid);
                var settings = OpenWiFiSettings();
                // Corp goes through the enterprise path with a user name and password; other
                // networks take a personal passkey, which is empty for Lobby.
                if (ssid == "Corp")
                {
                    settings.EnterpriseAuthenticationTypeSelected = "EAP-PEAP-MS-CHAP-V2";
                    settings.EnterpriseUserName = "alice";
                    settings.EnterprisePassword = secret;
                }
                else
                    settings.PersonalNWPasskey = secret;
            }
            // This comes after ScanAndChoose, which always sets Wireless, so the wired rows can
            // override it.
            GlobalSettingsProvider.SelectedConfigType = ssid == null ? "Wired" : "Wireless";
            Root.IsNextClicked = true;

            Run(() => new VerifyingConnectionViewModel(Root, Error));

            Assert.Equal(Visibility.Visible, Root.ErrorViewVisibility);
            Assert.Equal(subLine, Error.ErrorSubLine);
            // Wireless failures clear the Next click, while wired failures leave it set.
            Assert.Equal(ssid == null, Root.IsNextClicked);
            Assert.False(Root.IsNextEnabled);
        }

        [Fact]
        public void Footer_MirrorsIntoTheRootAndTheLastFooterDecides()
        {
            var footer = new InstallerRootFooterViewModel(Root);
            // A disabled Next is also hidden in Root, and the third argument sets Cancel's
            // visibility.
            footer.EnableDisableButtons(true, false, true);
            Assert.Equal(new[] {true, true, false, false, true}, new[] {Root.IsBackEnabled, Root.IsBackVisible, Root.IsNextEnabled, Root.IsNextVisible, Root.IsCancelVisible});
            footer.EnableDisableButtons(true, false, false);
            Assert.False(Root.IsCancelVisible);

            // Showing Finish also enables it in Root, while Back keeps its earlier visibility.
            footer.VisibilityOfButtons(Visibility.Collapsed, btnFinish: Visibility.Visible);
            Assert.True(Root.IsFinishEnabled);
            Assert.Equal(new[] {Visibility.Collapsed, Visibility.Collapsed, Visibility.Visible}, new[] {footer.IsNextVisible, footer.IsInstallVisible, footer.IsBackVisible});

            // A second footer on the same Root overwrites the first one's mirrored state, and the
            // first footer's own flags stay as they were.
            new InstallerRootFooterViewModel(Root).EnableDisableButtons(false, true, true);
            Assert.Equal(new[] {false, false, true, true}, new[] {Root.IsBackEnabled, Root.IsBackVisible, Root.IsNextEnabled, Root.IsNextVisible});
            Assert.False(footer.IsNextEnabled);
            Assert.False(Root.IsNextVisible);
        }
    }
}
