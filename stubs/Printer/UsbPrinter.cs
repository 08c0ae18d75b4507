// Stand-in for the printer on USB, which is not here. It answers from an XML file read when a
// workflow finds it: the path in BNC_PRINTER, else printer.xml beside the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Printer
{
    /// <summary>
    /// What the printer reports on joining a network.
    /// </summary>
    public enum JoinResult
    {
        Joined,
        NetworkNotFound,
        PasskeyRefused,
        CredentialsRefused
    }

    /// <summary>
    /// One network the printer sees.
    /// </summary>
    public class WirelessNetwork
    {
        public string Ssid { get; set; }
        public string Security { get; set; }
        public string Type { get; set; }
        public int Signal { get; set; }
    }

    /// <summary>
    /// The printer on USB. Each command first checks whether the printer file makes the printer stop
    /// answering (TimeoutException) or answer wrongly (InvalidDataException) in this workflow.
    /// </summary>
    public class UsbPrinter
    {
        #region Fields

        private readonly XmlElement _printer;
        private readonly string _workflow;
        private XmlElement _joinedNetwork;

        #endregion

        #region Constructor

        private UsbPrinter(XmlElement printer, string workflow)
        {
            _printer = printer;
            _workflow = workflow;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the printer file anew. Returns null when no printer is attached.
        /// </summary>
        /// <param name="workflow">the workflow that talks to the printer</param>
        public static UsbPrinter Find(string workflow)
        {
            var path = Environment.GetEnvironmentVariable("BNC_PRINTER");
            var document = new XmlDocument();
            document.Load(string.IsNullOrEmpty(path) ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "printer.xml") : path);
            return document.DocumentElement.GetAttribute("attached") == "true" ? new UsbPrinter(document.DocumentElement, workflow) : null;
        }

        public bool IsInNormalMode()
        {
            return Answer("normalMode") == "true";
        }

        public string ReadSkuModel()
        {
            return Answer("sku");
        }

        public double ReadFirmwareVersion()
        {
            return double.Parse(Answer("firmware"), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The USB port the host gave the printer.
        /// </summary>
        public string ReadPort()
        {
            return Answer("port");
        }

        public List<WirelessNetwork> ScanNetworks()
        {
            Answer(null);
            var networks = new List<WirelessNetwork>();
            foreach (XmlElement network in _printer.GetElementsByTagName("network"))
            {
                networks.Add(new WirelessNetwork
                {
                    Ssid = network.GetAttribute("ssid"),
                    Security = network.GetAttribute("security"),
                    Type = network.GetAttribute("type"),
                    Signal = int.Parse(network.GetAttribute("signal"), CultureInfo.InvariantCulture)
                });
            }
            return networks;
        }

        /// <summary>
        /// Joins a personal network: the passkey must be the network's, and none is needed without
        /// security.
        /// </summary>
        public JoinResult JoinNetwork(string ssid, string security, string passkey)
        {
            var network = FindNetwork(ssid, security);
            if (network == null)
                return JoinResult.NetworkNotFound;
            if (network.HasAttribute("passkey") && network.GetAttribute("passkey") != passkey)
                return JoinResult.PasskeyRefused;
            _joinedNetwork = network;
            return JoinResult.Joined;
        }

        /// <summary>
        /// Joins an enterprise network: the authentication type, user name, and the password and
        /// client certificate (by file name) where the network holds them, must be the network's.
        /// </summary>
        public JoinResult JoinEnterpriseNetwork(string ssid, string security, string authenticationType, string userName, string password, string clientCertificate)
        {
            var network = FindNetwork(ssid, security);
            if (network == null)
                return JoinResult.NetworkNotFound;
            if (network.GetAttribute("authentication") != authenticationType || network.GetAttribute("user") != userName
                || (network.HasAttribute("password") && network.GetAttribute("password") != password)
                || (network.HasAttribute("certificate") && network.GetAttribute("certificate") != Path.GetFileName(clientCertificate ?? string.Empty)))
                return JoinResult.CredentialsRefused;
            _joinedNetwork = network;
            return JoinResult.Joined;
        }

        public bool IsCableConnected()
        {
            Answer(null);
            var ethernet = (XmlElement) _printer.SelectSingleNode("ethernet");
            return ethernet != null && ethernet.GetAttribute("cable") == "true";
        }

        /// <summary>
        /// Whether the network joined last, else the Ethernet cable, gave the printer an address.
        /// </summary>
        public bool HasNetworkAddress()
        {
            Answer(null);
            var link = _joinedNetwork ?? (XmlElement) _printer.SelectSingleNode("ethernet");
            return link != null && link.GetAttribute("address") == "true";
        }

        private XmlElement FindNetwork(string ssid, string security)
        {
            Answer(null);
            foreach (XmlElement network in _printer.GetElementsByTagName("network"))
            {
                if (network.GetAttribute("ssid") == ssid && network.GetAttribute("security") == security)
                    return network;
            }
            return null;
        }

        /// <summary>
        /// Fails as the printer file says for this workflow, else gives the printer's attribute.
        /// </summary>
        private string Answer(string attribute)
        {
            if (_printer.GetAttribute("stopsAnsweringIn") == _workflow)
                throw new TimeoutException("The printer stopped answering on USB during " + _workflow + ".");
            if (_printer.GetAttribute("answersWronglyIn") == _workflow)
                throw new InvalidDataException("The printer answered wrongly during " + _workflow + ".");
            return attribute == null ? null : _printer.GetAttribute(attribute);
        }

        #endregion
    }
}
