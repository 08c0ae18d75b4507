/*
 * Holds the string and number constants shared by the view models and the model. Several of the
 * values are compared with data rather than shown: ProgressProcessModel sets the workflow
 * statuses, and the network types and security names are matched against the scan list, the data
 * file and the passkey rules.
 */
namespace BNCModel.Utilities
{
    /// <summary>
    /// Constants shared by the view models and the model. Texts shown to the user are resource keys.
    /// </summary>
    public static class Constants
    {
        #region View Names

        /// <summary>
        /// Each view name's value spells its own constant's name.
        /// </summary>
        public const string SystemCheckView = "SystemCheckView";
        public const string SettingUpPrinterView = "SettingUpPrinterView";
        public const string WirelessNetworkScanView = "WirelessNetworkScanView";
        public const string WirelessNetworkSettingView = "WirelessNetworkSettingView";
        public const string WiFiNetworkSettingsView = "WiFiNetworkSettingsView";
        public const string VerifyingConnectionView = "VerifyingConnectionView";
        public const string SelectNetworkAddressTypeView = "SelectNetworkAddressTypeView";
        public const string RequirementCheckView = "RequirementCheckView";

        #endregion

        #region Progress Texts

        /// <summary>
        /// Format of the progress text: {0} is the step reached, {1} the number of steps.
        /// </summary>
        public const string InProgressOf = "In progress: {0} of {1}";
        /// <summary>
        /// As the class comment says, these progress texts are resource keys, not shown text.
        /// StartProcess formats its first text with InProgressOf, for example "In progress: 0 of
        /// 3".
        /// </summary>
        public const string PrinterCheckingCont = "Printer_Checking_Cont";
        public const string PrinterCheckingComp = "Printer_Checking_Comp";
        public const string SystemCheckMessage = "System_Check_Message";
        public const string SettingUpPrinterCont = "Setting_Up_Printer_Cont";
        public const string SetUpPrinterMessage = "Set_Up_Printer_Message";
        public const string EthernetConnectionCheckingCont = "Ethernet_Connection_Checking_Cont";
        public const string EthernetConnectionCheckingComp = "Ethernet_Connection_Checking_Comp";
        public const string WiFiConnectionCheckingCont = "WiFi_Connection_Checking_Cont";
        public const string WiFiConnectionCheckingComp = "WiFi_Connection_Checking_Comp";

        #endregion

        #region Workflow Statuses

        /// <summary>
        /// ProgressProcessModel ends a run with these: NoBNCDetected when FindPrinterOnUsb finds no
        /// printer, UnableToBootInNormalMode when the normal-mode check fails, and
        /// UnableToAcquireNetworkAddress when the network address check fails.
        /// </summary>
        public const string NoBNCDetected = "No_BNC_Detected";
        public const string NoBNCDetectedInformation = "No_BNC_Detected_Information";
        public const string UnableToBootInNormalMode = "Unable_To_Boot_In_Normal_Mode";
        public const string UnableToAcquireNetworkAddress = "Unable_To_Acquire_Network_Address";

        #endregion

        #region Networks

        /// <summary>
        /// Network types, as the scan list's Network value holds them.
        /// </summary>
        public const string Personal = "Personal";
        /// <summary>
        /// JoinNetwork compares this with OtherNetworkType and with the scan list's Network value
        /// to choose the enterprise join.
        /// </summary>
        public const string Enterprise = "Enterprise";
        public const string OthersPersonal = "OthersPersonal";
        public const string OthersEnterprise = "OthersEnterprise";

        /// <summary>
        /// The no-security entry of GlobalSettingsProvider.PersonalNetworkSecurityList.
        /// </summary>
        public const string None = "None";

        /// <summary>
        /// Stored forms of the WEP securities, and their display forms in the security list.
        /// </summary>
        public const string WEP64 = "WEP64";
        /// <summary>
        /// The validator turns the stored forms into the spaced forms before looking them up in the
        /// security list. Any other value would not be found there, and its passkey would be
        /// refused.
        /// </summary>
        public const string WEP128 = "WEP128";
        public const string WEPSpace64 = "WEP 64";
        public const string WEPSpace128 = "WEP 128";

        /// <summary>
        /// Keys of the saved Wi-Fi settings.
        /// </summary>
        public const string EnterpriseAuthenticationTypeSelected = "EnterpriseAuthenticationTypeSelected";
        public const string EnterpriseSecurityTypeSelected = "EnterpriseSecurityTypeSelected";
        public const string PersonalSecurityTypeSelected = "PersonalSecurityTypeSelected";
        public const string EnterpriseUserName = "EnterpriseUserName";
        public const string TxtOPersonalNWName = "TxtOPersonalNWName";
        public const string TxtOEnterpriseNWName = "TxtOEnterpriseNWName";

        #endregion

        #region Certificates

        public const string PfxExtension = ".pfx";
        /// <summary>
        /// Uses the file dialog filter format, with description and pattern pairs separated by "|".
        /// It has two entries: certificate and key files, and all files.
        /// </summary>
        public const string CertificateFilter = "Certificate and key files (*.cer;*.crt;*.pem;*.der;*.pfx;*.p12;*.key)|*.cer;*.crt;*.pem;*.der;*.pfx;*.p12;*.key|All files (*.*)|*.*";

        #endregion

        #region Others

        public const string MainImage = "MainImage";
        /// <summary>
        /// Matches the "True" flag in the authentication field maps, the value that makes a field
        /// show.
        /// </summary>
        public const string TrueString = "True";
        public const string Hyphen = "-";
        public const int Zero = 0;
        /// <summary>
        /// The names GlobalSettingsProvider gives to Windows 6.1 and 6.0.
        /// </summary>
        public const string Windows_7 = "Windows 7";
        public const string WindowsVista = "Windows Vista";

        #endregion
    }
}
