/*
 * Holds the wizard's shared settings. A static constructor fills them once, on first use of the
 * class. It takes the OS name from Environment.OSVersion, then reads BNCSettings.xml from the
 * application's base directory into the printer rows, the two security lists and the enterprise
 * authentication types with their field flags. A missing or malformed file, or a repeated type
 * name, makes that constructor throw, and the class then stays unusable for the rest of the
 * process. The wizard-choice properties are plain statics that the screens set and the workflows
 * read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using BNCModel.Utilities;

namespace BNCModel.BNCModelInitialization
{
    /// <summary>
    /// The wizard's settings: the choices made on the screens, and what the data file BNCSettings.xml
    /// (the DB) holds, read once when this class is first used.
    /// </summary>
    public static class GlobalSettingsProvider
    {
        #region Fields

        /// <summary>
        /// Keyed by each Type element's Name attribute. The value maps each of that element's other
        /// attributes to its value.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, string>> _authenticationTypeFields;

        #endregion

        #region Constructor

        static GlobalSettingsProvider()
        {
            var version = Environment.OSVersion;
            // Only Win32NT 6.0 and 6.1 are named, as Windows Vista and Windows 7. Any other
            // platform or version, for example 6.2 or 10.0, keeps the system's VersionString.
            CurentWindowsOS = version.Platform != PlatformID.Win32NT || version.Version.Major != 6 || version.Version.Minor > 1
                ? version.VersionString
                : version.Version.Minor == 0 ? Constants.WindowsVista : Constants.Windows_7;

            var document = new XmlDocument();
            // Read relative to the base directory, not the current directory. Load throws if the
            // file is missing or is not well-formed XML.
            document.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BNCSettings.xml"));
            PrintersData = new List<List<string>>();
            foreach (XmlElement printer in document.SelectNodes("/BNCSettings/Printers/Printer"))
            {
                // The order of these attributes fixes the column indexes documented on
                // PrintersData. Reordering them would shift every reader's columns.
                PrintersData.Add(new List<string>
                {
                    printer.GetAttribute("Driver"),
                    printer.GetAttribute("Name"),
                    printer.GetAttribute("SetupFile"),
                    printer.GetAttribute("MainImage"),
                    printer.GetAttribute("Icon"),
                    printer.GetAttribute("Type")
                });
            }
            // Kept in document order. BNCWiFiSecurityValidator switches on an entry's position in
            // the personal list, so the file's order of Security elements decides which passkey
            // rule applies.
            PersonalNetworkSecurityList = ReadTexts(document, "/BNCSettings/PersonalNetworkSecurity/Security");
            EnterpriseNetworkSecurityList = ReadTexts(document, "/BNCSettings/EnterpriseNetworkSecurity/Security");
            EnterpriseAuthenticationTypesList = new List<string>();
            _authenticationTypeFields = new Dictionary<string, Dictionary<string, string>>();
            // Each Type element adds its Name to the list, in document order, and its remaining
            // attributes to the field map.
            foreach (XmlElement type in document.SelectNodes("/BNCSettings/EnterpriseAuthenticationTypes/Type"))
            {
                var fields = new Dictionary<string, string>();
                foreach (XmlAttribute field in type.Attributes)
                {
                    // Name is the key, so it is kept out of the flags.
                    if (field.Name != "Name")
                        fields.Add(field.Name, field.Value);
                }
                EnterpriseAuthenticationTypesList.Add(type.GetAttribute("Name"));
                // Dictionary.Add throws on a repeated Name, and that failure happens inside the
                // static constructor.
                _authenticationTypeFields.Add(type.GetAttribute("Name"), fields);
            }
        }

        #endregion

        #region Wizard Choices

        /// <summary>
        /// Windows Vista, Windows 7, or the system's own name.
        /// </summary>
        public static string CurentWindowsOS { get; private set; }

        /// <summary>
        /// "Wired" or "Wireless", as chosen on the connection type screen.
        /// </summary>
        public static string SelectedConfigType { get; set; }
        /// <summary>
        /// The printer, driver and INF names are set by the screens and read by the AddPrinterFlow
        /// steps of ProgressProcessModel.
        /// </summary>
        public static string InstallPrinterName { get; set; }
        public static string InstallDriverName { get; set; }
        public static string InstallInfFileName { get; set; }
        /// <summary>
        /// Not filled by the constructor: it stays null until something sets it.
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> AuthenticationTypeAndControls { get; set; }

        #endregion

        #region Data File

        /// <summary>
        /// One row a printer: [0] driver name, [1] display name, [2] setup file, [3] main image,
        /// [4] icon image, [5] "Handheld" or "Benchtop".
        /// </summary>
        public static List<List<string>> PrintersData { get; private set; }
        /// <summary>
        /// Each list is empty when the file has no matching elements.
        /// </summary>
        public static List<string> PersonalNetworkSecurityList { get; private set; }
        public static List<string> EnterpriseNetworkSecurityList { get; private set; }
        public static List<string> EnterpriseAuthenticationTypesList { get; private set; }

        /// <summary>
        /// For each authentication type, whether each field (Identity, Password, CA_Cert,
        /// Client_Cert, Private_Key, Private_Key_Password, PAC) shows: "True", "False" or "Optional".
        /// </summary>
        public static Dictionary<string, string> EAPTLSList { get { return _authenticationTypeFields["EAP-TLS"]; } }
        /// <summary>
        /// Like EAPTLSList, each of these looks up a fixed type name and throws
        /// KeyNotFoundException when the file has no Type element of that name.
        /// </summary>
        public static Dictionary<string, string> EAPTTLSPAPList { get { return _authenticationTypeFields["EAP-TTLS-PAP"]; } }
        public static Dictionary<string, string> EAPTTLSCHAPList { get { return _authenticationTypeFields["EAP-TTLS-CHAP"]; } }
        public static Dictionary<string, string> EAPTTLSMSCHAPV2List { get { return _authenticationTypeFields["EAP-TTLS-MS-CHAP-V2"]; } }
        public static Dictionary<string, string> EAPPEAPGTCList { get { return _authenticationTypeFields["EAP-PEAP-GTC"]; } }
        public static Dictionary<string, string> EAPPEAPMSCHAPV2List { get { return _authenticationTypeFields["EAP-PEAP-MS-CHAP-V2"]; } }
        public static Dictionary<string, string> EAPPEAPTLSList { get { return _authenticationTypeFields["EAP-PEAP-TLS"]; } }
        public static Dictionary<string, string> EAPFASTPACList { get { return _authenticationTypeFields["EAP-FAST-PAC"]; } }
        public static Dictionary<string, string> EAPFASTTLSList { get { return _authenticationTypeFields["EAP-FAST-TLS"]; } }

        #endregion

        #region Methods

        /// <summary>
        /// Collects the inner text of every node matching the XPath, in document order. The result
        /// is empty, never null, when nothing matches.
        /// </summary>
        private static List<string> ReadTexts(XmlDocument document, string path)
        {
            var texts = new List<string>();
            foreach (XmlNode node in document.SelectNodes(path))
                texts.Add(node.InnerText);
            return texts;
        }

        #endregion
    }
}
