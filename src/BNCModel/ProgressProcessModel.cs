/*
 * Runs one workflow as a lazy sequence of step numbers, pulled by a screen's background worker.
 * The worker can start the enumeration before the UI thread sets CurrentWF, because the enumerator
 * spins until that value appears. It then picks the workflow's three steps and runs each one
 * before yielding its number. A find step stores the USB printer, and later steps use it, just as
 * the scan step fills the network list the store step reads. Results go into BNCDataProvider's
 * statics, and failures end the run early. RunStep turns USB time-outs and bad replies into error
 * codes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using BNCModel.BNCModelInitialization;
using BNCModel.Utilities;
using Printer;

namespace BNCModel
{
    /// <summary>
    /// One run of a workflow on a screen's background worker. Enumerating it waits until CurrentWF
    /// names the workflow, then runs its steps one at a time: each sets CurrentStatus and yields its
    /// number, 1 to ProgressValue. A final status, such as no printer found, ends the run after its
    /// step; so does a device failure, which sets BNCDataProvider.IsErrorOccured and Errorcode (1: the
    /// printer stopped answering on USB, 2: it answered wrongly).
    /// </summary>
    public class ProgressProcessModel : IEnumerable<int>
    {
        #region Fields

        /// <summary>
        /// Volatile because it is written on the UI thread and read by the enumerator on the worker
        /// thread.
        /// </summary>
        private volatile string _currentWF;
        /// <summary>
        /// Set by the find step of each workflow before any step that uses it. In AddPrinterFlow
        /// that is the second step, and only the third uses it.
        /// </summary>
        private UsbPrinter _printer;
        private List<WirelessNetwork> _networks;

        #endregion

        #region Properties

        /// <summary>
        /// The number of steps; every workflow has three.
        /// </summary>
        public int ProgressValue
        {
            // Must equal the length of every array StepsOf returns, because the loop indexes
            // steps[step - 1] up to this value.
            get { return 3; }
        }

        /// <summary>
        /// The workflow to run: USBWorkFlow, AddPrinterFlow, WiFiScanListWorkFlow, WiFiWorkFlow or
        /// EthernetWorkFlow.
        /// </summary>
        public string CurrentWF
        {
            get { return _currentWF; }
            set { _currentWF = value; }
        }

        public string CurrentStatus { get; private set; }

        /// <summary>
        /// What the user can do about a final status of the system check.
        /// </summary>
        public string CurrentInformationMessage { get; private set; }

        #endregion

        #region Enumeration

        public IEnumerator<int> GetEnumerator()
        {
            // No time-out: the enumeration never starts any step while CurrentWF stays null.
            SpinWait.SpinUntil(() => _currentWF != null);
            // An unknown workflow name throws ArgumentException here, before any step runs.
            var steps = StepsOf(_currentWF);
            for (var step = 1; step <= ProgressValue; step++)
            {
                // The step runs before its number is yielded, so the consumer sees the
                // CurrentStatus set by that step. For example, in EthernetWorkFlow with no cable,
                // the run yields 1, then CheckCable fails and 2 is still yielded, and step 3 never
                // runs.
                var goOn = RunStep(steps[step - 1]);
                yield return step;
                // Stopping after the yield still hands the consumer the number and status of the
                // step that ended the run.
                if (!goOn)
                    yield break;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private Func<bool>[] StepsOf(string workflow)
        {
            switch (workflow)
            {
                case "USBWorkFlow":
                    return new Func<bool>[] {FindPrinterOnUsb, CheckNormalMode, ReadPrinterDetails};
                case "AddPrinterFlow":
                    return new Func<bool>[] {InstallDriver, FindPrinter, AddPrinter};
                case "WiFiScanListWorkFlow":
                    return new Func<bool>[] {FindPrinter, ScanNetworks, StoreScanList};
                case "WiFiWorkFlow":
                    return new Func<bool>[] {FindPrinter, JoinNetwork, CheckNetworkAddress};
                case "EthernetWorkFlow":
                    return new Func<bool>[] {FindPrinter, CheckCable, CheckNetworkAddress};
                default:
                    throw new ArgumentException("Unknown workflow " + workflow);
            }
        }

        /// <summary>
        /// Runs a step; false when the run ends with it.
        /// </summary>
        private static bool RunStep(Func<bool> step)
        {
            // Only TimeoutException and InvalidDataException become device failures. Any other
            // exception leaves the enumeration unchanged.
            try
            {
                return step();
            }
            catch (TimeoutException exception)
            {
                return DeviceFailure(1, exception);
            }
            catch (InvalidDataException exception)
            {
                return DeviceFailure(2, exception);
            }
        }

        private static bool DeviceFailure(int errorcode, Exception exception)
        {
            // The exception is logged, then Errorcode and the flag are set, and the run ends
            // without changing CurrentStatus.
            BNCLog.WriteErrorLog(exception);
            BNCDataProvider.Errorcode = errorcode;
            BNCDataProvider.IsErrorOccured = true;
            return false;
        }

        /// <summary>
        /// Ends the run, and its information message replaces the earlier one, or clears it when
        /// none is given. Done leaves the information message as it was.
        /// </summary>
        private bool Final(string status, string informationMessage = null)
        {
            CurrentStatus = status;
            CurrentInformationMessage = informationMessage;
            return false;
        }

        private bool Done(string status)
        {
            CurrentStatus = status;
            return true;
        }

        #endregion

        #region Steps

        private bool FindPrinterOnUsb()
        {
            _printer = UsbPrinter.Find(_currentWF);
            // Unlike FindPrinter, an absent printer here is a final status with advice for the
            // user, not a device failure.
            return _printer == null ? Final(Constants.NoBNCDetected, "Connect_Printer_Over_USB") : Done("Printer_Found");
        }

        /// <summary>
        /// The other workflows need the printer: none on USB counts as one that stopped answering.
        /// </summary>
        private bool FindPrinter()
        {
            _printer = UsbPrinter.Find(_currentWF);
            // RunStep catches this and records error code 1.
            if (_printer == null)
                throw new TimeoutException("No printer answers on USB.");
            return Done("Printer_Found");
        }

        private bool CheckNormalMode()
        {
            return _printer.IsInNormalMode() ? Done("Printer_In_Normal_Mode") : Final(Constants.UnableToBootInNormalMode, "Restart_Printer_In_Normal_Mode");
        }

        private bool ReadPrinterDetails()
        {
            // Stored in the shared BNCDataProvider, where other screens can read them after the
            // system check.
            BNCDataProvider.SKUModel = _printer.ReadSkuModel();
            BNCDataProvider.FirmwareVersion = _printer.ReadFirmwareVersion();
            return Done("Printer_Check_Completed");
        }

        private bool InstallDriver()
        {
            // The driver and INF names must already be set in GlobalSettingsProvider when this
            // workflow runs.
            PrintSystem.InstallDriver(GlobalSettingsProvider.InstallDriverName, GlobalSettingsProvider.InstallInfFileName);
            return Done("Driver_Installed");
        }

        private bool AddPrinter()
        {
            // The port comes from the printer found in the step before.
            PrintSystem.AddPrinter(GlobalSettingsProvider.InstallPrinterName, GlobalSettingsProvider.InstallDriverName, _printer.ReadPort());
            return Done("Printer_Added");
        }

        private bool ScanNetworks()
        {
            _networks = _printer.ScanNetworks();
            return Done("Networks_Received");
        }

        private bool StoreScanList()
        {
            var scanList = new ArrayList();
            foreach (var network in _networks)
            {
                // One dictionary per network, keyed as WiFiScanList documents. Privacy is "0" only
                // when the security is exactly "None". RSSI uses invariant culture, so a signal of
                // -45 is stored as "-45" in any locale.
                scanList.Add(new Dictionary<string, string>
                {
                    {"SSID", network.Ssid},
                    {"Privacy", network.Security == Constants.None ? "0" : "1"},
                    {"RSSI", network.Signal.ToString(CultureInfo.InvariantCulture)},
                    {"Network", network.Type},
                    {"BNCSecurity", network.Security}
                });
            }
            // Replaces the whole shared list rather than adding to the old one.
            BNCDataProvider.WiFiScanList = scanList;
            return Done("Network_List_Ready");
        }

        /// <summary>
        /// Joins a network typed in (Other) when OtherNetworkType names it and its name is set, else
        /// the one chosen from the scan list.
        /// </summary>
        private bool JoinNetwork()
        {
            string ssid, security;
            bool enterprise;
            // Precedence: a typed-in Enterprise network, then a typed-in Personal network, then
            // the scan selection. A typed-in type with an empty name falls through to the scan
            // selection, which must then hold the SSID, BNCSecurity and Network keys.
            if (BNCDataProvider.OtherNetworkType == Constants.Enterprise && !string.IsNullOrEmpty(BNCDataProvider.OtherEnterpriseSSID))
            {
                ssid = BNCDataProvider.OtherEnterpriseSSID;
                security = BNCDataProvider.OtherEnterpriseSecurity;
                enterprise = true;
            }
            else if (BNCDataProvider.OtherNetworkType == Constants.Personal && !string.IsNullOrEmpty(BNCDataProvider.OtherPersonalSSID))
            {
                ssid = BNCDataProvider.OtherPersonalSSID;
                security = BNCDataProvider.OtherPersonalSecurity;
                enterprise = false;
            }
            else
            {
                ssid = BNCDataProvider.CurrentSelectedWiFiList["SSID"];
                security = BNCDataProvider.CurrentSelectedWiFiList["BNCSecurity"];
                enterprise = BNCDataProvider.CurrentSelectedWiFiList["Network"] == Constants.Enterprise;
            }
            // Enterprise networks use the stored enterprise credentials, and other networks use
            // the passkey entered.
            var result = enterprise
                ? _printer.JoinEnterpriseNetwork(ssid, security, BNCDataProvider.EnterpriseAuthenticationType, BNCDataProvider.EnterpriseUserName,
                    BNCDataProvider.EnterprisePassword, BNCDataProvider.EntprClientCertification)
                : _printer.JoinNetwork(ssid, security, BNCDataProvider.CurrentPasskeyEntered);
            // Any result other than Joined or CredentialsRefused ends the run with the general
            // connection failure.
            switch (result)
            {
                case JoinResult.Joined:
                    return Done("Network_Joined");
                case JoinResult.CredentialsRefused:
                    return Final("Enterprise_Passkey_Failure");
                default:
                    return Final("Unable_To_Establish_Connection");
            }
        }

        private bool CheckCable()
        {
            // A missing cable ends the run with its status, and does not count as a device
            // failure.
            return _printer.IsCableConnected() ? Done("Cable_Connected") : Final("Ethernet_ErrorA_Header");
        }

        private bool CheckNetworkAddress()
        {
            // Shared by both network workflows as their last step, so its success status is the
            // one a completed run ends with.
            return _printer.HasNetworkAddress() ? Done("Connection_Established") : Final(Constants.UnableToAcquireNetworkAddress);
        }

        #endregion
    }
}
