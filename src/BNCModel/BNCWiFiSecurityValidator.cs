using System;
using System.Linq;
using BNCModel.BNCModelInitialization;
using BNCModel.Utilities;

namespace BNCModel
{
    /// <summary>
    /// Checks a Wi-Fi passkey against the rules of a network's security.
    /// </summary>
    public class BNCWiFiSecurityValidator
    {
        #region Methods

        /// <summary>
        /// Finds the security's place in GlobalSettingsProvider.PersonalNetworkSecurityList (None,
        /// WEP 64, WEP 128, WPA Personal, WPA2 Personal) and checks the passkey: none is needed
        /// without security; WEP 64 takes 5 characters or 10 hex digits, WEP 128 13 characters or 26
        /// hex digits, WPA and WPA2 8 to 63 printable characters or 64 hex digits.
        /// </summary>
        /// <param name="security">a name from the list, or a scan list's BNCSecurity</param>
        /// <param name="passkey">the passkey typed</param>
        /// <returns>true when the passkey suits the security</returns>
        public bool GetSecurityFromIndexAndValidatePasskey(string security, string passkey)
        {
            security = security == Constants.WEP64 ? Constants.WEPSpace64 : security == Constants.WEP128 ? Constants.WEPSpace128 : security;
            switch (GlobalSettingsProvider.PersonalNetworkSecurityList.IndexOf(security))
            {
                case 0:
                    return true;
                case 1:
                    return IsAscii(passkey, 5, 5) || IsHex(passkey, 10);
                case 2:
                    return IsAscii(passkey, 13, 13) || IsHex(passkey, 26);
                case 3:
                case 4:
                    return IsAscii(passkey, 8, 63) || IsHex(passkey, 64);
                default:
                    return false;
            }
        }

        private static bool IsAscii(string passkey, int minimum, int maximum)
        {
            return passkey != null && passkey.Length >= minimum && passkey.Length <= maximum && passkey.All(c => c >= ' ' && c <= '~');
        }

        private static bool IsHex(string passkey, int length)
        {
            return passkey != null && passkey.Length == length && passkey.All(Uri.IsHexDigit);
        }

        #endregion
    }
}
