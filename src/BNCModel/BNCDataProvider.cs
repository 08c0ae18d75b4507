using System.Collections;
using System.Collections.Generic;

namespace BNCModel
{
    /// <summary>
    /// The wizard's shared state: what the printer reported, and the network chosen on the Wi-Fi
    /// screens for the connection check.
    /// </summary>
    public static class BNCDataProvider
    {
        #region Workflow State

        /// <summary>
        /// Set by a workflow when the printer failed; Errorcode then tells how: 1 it stopped
        /// answering on USB, 2 it answered wrongly.
        /// </summary>
        public static bool IsErrorOccured { get; set; }
        public static int Errorcode { get; set; }

        #endregion

        #region Printer

        public static bool IsWiFiDirectEnabled { get; set; }
        public static string SKUModel { get; set; }
        public static double FirmwareVersion { get; set; }

        #endregion

        #region Wi-Fi Networks

        /// <summary>
        /// The printer's scan: one Dictionary&lt;string, string&gt; a network, with the keys SSID,
        /// Privacy ("1" or "0"), RSSI, Network (Personal or Enterprise) and BNCSecurity.
        /// </summary>
        public static ArrayList WiFiScanList { get; set; }
        public static Dictionary<string, string> CurrentSelectedWiFiList { get; set; }
        public static string CurrentPasskeyEntered { get; set; }

        /// <summary>
        /// A network typed in (Other): its type, Personal or Enterprise, its name and security.
        /// </summary>
        public static string OtherNetworkType { get; set; }
        public static string OtherPersonalSSID { get; set; }
        public static string OtherPersonalSecurity { get; set; }
        public static string OtherEnterpriseSSID { get; set; }
        public static string OtherEnterpriseSecurity { get; set; }

        #endregion

        #region Enterprise Settings

        public static string EnterpriseAuthenticationType { get; set; }
        public static string EnterpriseUserName { get; set; }
        public static string EnterpriseOUserName { get; set; }
        public static string EnterprisePassword { get; set; }
        public static string EnterprisePrivateKeyPassword { get; set; }
        public static string EnterpriseOPrivateKeyPassword { get; set; }
        public static string EntprCertificateAuthority { get; set; }
        public static string EntprClientCertification { get; set; }
        public static string EntprClientPrivateKey { get; set; }
        public static string EntprOCertificateAuthority { get; set; }
        public static string EntprOClientCertification { get; set; }
        public static string EntprOClientPrivateKey { get; set; }

        #endregion
    }
}
