 /*
  * Backs a WPF WiFi settings screen with three grids: a personal grid for the network already
  * picked, an enterprise grid, and an "other network" grid that holds either a personal or an
  * enterprise form. The constructor maps each enterprise authentication type to its control list
  * and publishes that map to GlobalSettingsProvider. CheckForNetworkType then picks the grid from
  * the root view model and BNCDataProvider and restores saved values through the bound setters.
  * Each setter writes its value into the static BNCDataProvider and re-runs a validation that
  * enables or disables the footer's middle button via EnableDisableButtons. The view must assign
  * FocusChange and ClearPassword before it triggers commands or clears a certificate path.
  */
 using System;
 using System.Collections.Generic;
 using System.ComponentModel;
 using System.Linq;
 using System.Windows;
 using System.Windows.Input;
 using BNCModel;
 using BNCModel.Utilities;
 using MvvmFramework.Command;
 using System.Windows.Forms;

namespace InstallerViewModel
{
    #region WifiNetworkSettingsFreeDebug
    /// <summary>
    /// WiFiNetworkSettingsViewModel
    /// </summary>
    public class WiFiNetworkSettingsViewModel : INotifyPropertyChanged
    {
        #region PropertyInitialization

        #region "Change Control Focus"

        /// <summary>
        /// The view assigns this callback. The code calls it with Constants.Personal, Enterprise,
        /// OthersPersonal or OthersEnterprise so the view can move focus into the grid it just
        /// showed.
        /// </summary>
        public delegate void ChangeControlFocus(String displayingGrid);
        /// <summary>
        /// The certificate-controls validation calls this when it turns off the private key
        /// password field, so the view can empty its password box.
        /// </summary>
        public delegate void ClearPasswordField();

        /// <summary>
        /// OnClickOtherPersonal and OnClickOtherEnterprise call this without a null check, so it
        /// must be set before those commands run. CheckForNetworkType calls it only after
        /// construction.
        /// </summary>
        public ChangeControlFocus FocusChange { get; set; }
        /// <summary>
        /// This is invoked without a null check on every certificate-controls pass after the first
        /// one that takes an empty or non-.pfx branch.
        /// </summary>
        public ClearPasswordField ClearPassword { get; set; }

        #endregion "Change Control Focus"

        #region "Intialize Variables"

        /// <summary>
        /// Raised through NotifyPropertyChanged with the property's name as a literal string, so
        /// renaming a property also means changing that string.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        //~~~~~Progress bar control for Net card reset

        public ProgressProcessModel ProgressProcessModel;

        private bool _personalChecked;
        private bool _enterpriseChecked;
        private bool _pwdOPersonalNWPasskeyEnabled;
        private bool _clientPrivateKeyEnabled;
        private bool _privateKeyPasswordEnabled;
        /// <summary>
        /// This is true only from the start of the constructor until the end of the first
        /// CheckForNetworkType run.
        /// </summary>
        private bool _isLoadingFirstTime;
        private bool _enterpriseNWRBEnabled;
        /// <summary>
        /// This starts false, so the first certificate-controls pass skips ClearPassword. That
        /// matters because the first pass can happen inside the constructor, before the view has
        /// set the delegate. After that pass it stays true.
        /// </summary>
        private bool _isLoadedFirstTime;

        private readonly ICommand _cmdOtherPersonal;
        private readonly ICommand _cmdOtherEnterprise;
        private readonly ICommand _cmdClientPrivateKey;
        private readonly ICommand _cmdClientCertificate;
        private readonly ICommand _cmdCertificateAuthority;

        private string _enterpriseAuthenticationTypeSelected;
        private string _enterpriseSecurityTypeSelected;
        private string _personalSecurityTypeSelected;
        private string _personalNWPasskey;
        private string _otherPersonalNWPasskey;
        private string _txtOPersonalNWName;
        private string _txtCirtificateAuthority;
        private string _txtClientCirtificate;
        private string _txtClientPrivateKey;
        private string _enterpriseUserName;
        private string _enterprisePassword;
        private string _enterprisePrivateKeyPasswordPassword;
        private string _txtOEnterpriseNWName;
        /// <summary>
        /// Only CheckForNetworkType sets this, and only the constructor calls it. The Other
        /// Personal and Other Enterprise commands switch grids without updating it, so it keeps the
        /// grid chosen at construction.
        /// </summary>
        private string _currentGrid;

        /// <summary>
        /// Decides whether a passkey fits a security type. The personal setters use it, and the
        /// constructor creates it before CheckForNetworkType so it is ready when those setters run.
        /// </summary>
        private readonly BNCWiFiSecurityValidator _bncWiFiSecurityValidator;
        /// <summary>
        /// Supplies IsOtherNetworkSelected and SelectedtNetworkType, which choose the grid, and is
        /// handed to the footer view model.
        /// </summary>
        private readonly InstallerRootViewModel _installerRootViewModel;
        /// <summary>
        /// Every enable or disable of the footer buttons in this class goes through this one
        /// instance, and GetButtonPanalObject hands the same instance to the view.
        /// </summary>
        private readonly InstallerRootFooterViewModel _installerRootFooterViewModel;

        private Visibility _grdPersonalSettingVisibility;
        private Visibility _grdEnterpriseSettingVisibility;
        private Visibility _grdOtherNetworkVisibility;
        private Visibility _grdOtherEnterpriseNetworkVisibility;
        private Visibility _grdOtherPersonalNetworkVisibility;

        private Visibility _identityControlsVisibility;
        private Visibility _passwordControlsVisibility;
        private Visibility _clientCertificateControlsVisibility;
        private Visibility _privateKeyControlsVisibility;
        private Visibility _caCertificateControlsVisibility;
        private Visibility _caCertificateControlsOptionalVisibility;
        private Visibility _privateKeyPasswordControlsVisibility;
        private Visibility _privateKeyPasswordControlsOptionalVisibility;

        /// <summary>
        /// Maps each authentication type name to its control dictionary. Keys include Identity,
        /// Password, CA_Cert, Client_Cert, Private_Key, Private_Key_Password and PAC. Values are
        /// either boolean text or "Optional".
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _enterpriseAuthenticationTypesList;
        /// <summary>
        /// This and the next two fields hold copies of BNCDataProvider values taken before any
        /// setter runs. They are needed because the type setters overwrite those provider values
        /// while loading.
        /// </summary>
        private Dictionary<string, string> _enterpriseSavedData;
        private Dictionary<string, string> _othersEnterpriseSavedData;
        private Dictionary<string, string> _othersPersonalSavedData;

        #endregion "Intialize Variables"

        #endregion

        #region "Constructor"
        /// <summary>
        ///     This constructor does initialization of all variables and properties. Handling First time loading and setting the
        ///     focus in first time setting screen.
        /// </summary>
        public WiFiNetworkSettingsViewModel(InstallerRootViewModel installerRootViewModel)
        {
            // The constructor's steps run in this order so that every dependency exists before
            // CheckForNetworkType fires the setters.
            _installerRootViewModel = installerRootViewModel;
            // FocusChange is still null while the constructor runs, since the view can only assign
            // it afterwards. This flag makes CheckForNetworkType skip the Invoke calls during
            // construction.
            _isLoadingFirstTime = true;
            // The footer is built here and never replaced, so all button-state changes target this
            // one object.
            _installerRootFooterViewModel = new InstallerRootFooterViewModel(_installerRootViewModel);
            _installerRootViewModel.VisibilityOfViews(Visibility.Visible,Visibility.Collapsed );
            // This starts with the middle flag false, the same state every failed validation sets.
            // It stays that way until a setter finds valid input.
            _installerRootFooterViewModel.EnableDisableButtons(true, false, true);
            // This must run before CheckForNetworkType. Setting
            // EnterpriseAuthenticationTypeSelected looks the type up in the map that this call
            // publishes to GlobalSettingsProvider.
            AuthenticationTypeAndControls();
            // The three browse commands open a file dialog and write the chosen path into the
            // matching certificate property.
            _cmdClientPrivateKey = new RelayCommand(OnClickClientPrivateKeyBrowse);
            _cmdClientCertificate = new RelayCommand(OnClickClientCertificateBrowse);
            _cmdCertificateAuthority = new RelayCommand(OnClickCertificateAuthorityBrowse);
            // These two commands switch the other-network grid between its personal and enterprise
            // forms.
            _cmdOtherPersonal = new RelayCommand(OnClickOtherPersonal);
            _cmdOtherEnterprise = new RelayCommand(OnClickOtherEnterprise);
            // The validator must exist before CheckForNetworkType, because the personal setters it
            // reaches call _bncWiFiSecurityValidator.
            _bncWiFiSecurityValidator = new BNCWiFiSecurityValidator();
            // Shows the Other grid as a fallback. CheckForNetworkType, on the next line, overrides
            // it.
            LoadAllControlsInDefaultMode();
            // Chooses the grid and loads saved values through the setters. Because
            // _isLoadingFirstTime is still true, the FocusChange calls are skipped.
            CheckForNetworkType();
            // Runs after the grid and its saved values are in place.
            _installerRootViewModel.FillDefaultValuesForIPFields();
        }

        #endregion

        #region "Binding Properties"
        #region "Command Propeties"

        public ICommand CommandOtherPersonal
        {
            get { return _cmdOtherPersonal; }
        }

        public ICommand CommandOtherEnterprise
        {
            get { return _cmdOtherEnterprise; }
        }

        public ICommand CommandCertificateAuthority
        {
            get { return _cmdCertificateAuthority; }
        }

        public ICommand CommandClientCertificate
        {
            get { return _cmdClientCertificate; }
        }

        public ICommand CommandClientPrivateKey
        {
            get { return _cmdClientPrivateKey; }
        }

        #endregion

        #region List Properties

        /// <summary>
        /// This reads through to GlobalSettingsProvider on every access. Load and click handlers
        /// take element [0] as the default, so an empty list throws ArgumentOutOfRangeException
        /// there.
        /// </summary>
        public List<string> EnterpriseAuthenticationTypeList
        {
            get
            {
                return BNCModelInitialization.GlobalSettingsProvider.EnterpriseAuthenticationTypesList;
            }
        }

        /// <summary>
        /// The other personal handlers use the first entry as the default security type.
        /// </summary>
        public List<string> PersonalSecurityTypesList
        {
            get
            {
                return BNCModelInitialization.GlobalSettingsProvider.PersonalNetworkSecurityList;
            }
        }

        /// <summary>
        /// The other enterprise handlers use the first entry as the default security type.
        /// </summary>
        public List<string> EnterpriseSecurityList
        {
            get { return BNCModelInitialization.GlobalSettingsProvider.EnterpriseNetworkSecurityList; }
        }

        #endregion

        #region Text Properties

        /// <summary>
        ///     Property for filling Combo box data
        /// </summary>
        public string EnterpriseAuthenticationTypeSelected
        {
            get { return _enterpriseAuthenticationTypeSelected; }

            set
            {
                // The setter stores the type, records it in BNCDataProvider, shows or hides the
                // controls that type needs, and then clears every enterprise field. The lookups
                // run outside any try block.
                _enterpriseAuthenticationTypeSelected = value;
                NotifyPropertyChanged("EnterpriseAuthenticationTypeSelected");
                BNCDataProvider.EnterpriseAuthenticationType = value;
                // This throws KeyNotFoundException if the value is null or is not one of the nine
                // type names that AuthenticationTypeAndControls added.
                var result = BNCModelInitialization.GlobalSettingsProvider.AuthenticationTypeAndControls[value];
                // Each of these seven keys must exist in the type's dictionary, or the indexer
                // throws before any visibility changes.
                ChangeTheVisibilityDependsOnSelectedAuthenticationType(result["Identity"], result["Password"], result["CA_Cert"], result["Client_Cert"], result["Private_Key"], result["Private_Key_Password"], result["PAC"]);
                // Clears the user name, passwords and certificate paths. This is why the load
                // methods assign EnterpriseUserName after this setter and never before it.
                MakeAllFieldsClear();
            }
        }
        /// <summary>
        ///     Property for filling Combo box data
        /// </summary>
        public string EnterpriseSecurityTypeSelected
        {
            get { return _enterpriseSecurityTypeSelected; }

            set
            {
                // Only the value is stored. Nothing is validated, because the security type plays
                // no part in enabling the button.
                _enterpriseSecurityTypeSelected = value;
                NotifyPropertyChanged("EnterpriseSecurityTypeSelected");
                BNCDataProvider.OtherEnterpriseSecurity = value;
            }
        }
        /// <summary>
        ///     Property for filling personal security combo data
        /// </summary>
        public string PersonalSecurityTypeSelected
        {
            get { return _personalSecurityTypeSelected; }

            set
            {
                _personalSecurityTypeSelected = value;
                NotifyPropertyChanged("PersonalSecurityTypeSelected");
                // Every security type except Constants.None needs a passkey, and that flag later
                // decides whether the network name alone is enough.
                PwdOPersonalNWPasskeyEnabled = !(value == Constants.None);
                BNCDataProvider.OtherPersonalSecurity = value;
                // The button is enabled when the network name is non-empty and either no passkey
                // is needed or the current passkey validates for the new type. For example,
                // security None with name "Lab" gives an enabled button. A passkey-protected type
                // with an empty name gives a disabled one. The passkey is not cleared when the
                // type changes, so an old passkey is checked against the new type.
                if ((!(!PwdOPersonalNWPasskeyEnabled && !string.IsNullOrEmpty(TxtOPersonalNWName)) && (!(_bncWiFiSecurityValidator.GetSecurityFromIndexAndValidatePasskey(PersonalSecurityTypeSelected, OtherPersonalNWPasskey) && !string.IsNullOrEmpty(TxtOPersonalNWName)))))
                    _installerRootFooterViewModel.EnableDisableButtons(true, false, true);
                else
                    _installerRootFooterViewModel.EnableDisableButtons(true, true, true);
            }
        }

        /// <summary>
        ///     Binding SelecgttedWifiNetworkName
        /// </summary>
        public string SelectedNetworkName
        {
            get
            {
                // Returns null when no network is selected, while SelectedSecurity returns an
                // empty string in the same case.
                if (BNCDataProvider.CurrentSelectedWiFiList == null) return null;
                return BNCDataProvider.CurrentSelectedWiFiList["SSID"];
            }
        }

        /// <summary>
        ///     Binding SelecgttedWifiNetworkName
        /// </summary>
        public string SelectedSecurity
        {
            get
            {
                // The "BNCSecurity" entry of the selected network is also what PersonalNWPasskey
                // validates against.
                if (BNCDataProvider.CurrentSelectedWiFiList == null) return string.Empty;
                return BNCDataProvider.CurrentSelectedWiFiList["BNCSecurity"];
            }
        }

        /// <summary>
        ///     Personal NW Password property
        /// </summary>
        public string PersonalNWPasskey
        {
            get { return _personalNWPasskey; }
            set
            {
                // This setter raises no PropertyChanged, so the view only sends values in and is
                // never told of changes.
                _personalNWPasskey = value;
                // CurrentSelectedWiFiList must be non-null here; if it is null, the indexer access
                // throws NullReferenceException.
                if (_bncWiFiSecurityValidator.GetSecurityFromIndexAndValidatePasskey(
                    BNCDataProvider.CurrentSelectedWiFiList["BNCSecurity"], value))
                {
                    _installerRootFooterViewModel.EnableDisableButtons(true, true, true);
                    // Only a passkey that validates is copied to BNCDataProvider. An invalid entry
                    // leaves the last valid passkey in place and disables the button.
                    BNCDataProvider.CurrentPasskeyEntered = value;
                }
                else
                    _installerRootFooterViewModel.EnableDisableButtons(true, false, true);
            }
        }

        /// <summary>
        ///     Other Personal NW Password property
        /// </summary>
        public string OtherPersonalNWPasskey
        {
            get { return _otherPersonalNWPasskey; }
            set
            {
                _otherPersonalNWPasskey = value;
                // Both checks must pass. An empty network name disables the button no matter what
                // the passkey is. The passkey is validated against PersonalSecurityTypeSelected,
                // so the security type must be set first.
                if ((!string.IsNullOrEmpty(TxtOPersonalNWName) && _bncWiFiSecurityValidator.GetSecurityFromIndexAndValidatePasskey(PersonalSecurityTypeSelected, value)))
                {
                    _installerRootFooterViewModel.EnableDisableButtons(true, true, true);
                    // The same provider field holds the personal grid's passkey, so whichever
                    // setter last saw a valid passkey decides the stored value.
                    BNCDataProvider.CurrentPasskeyEntered = value;
                }
                else
                    _installerRootFooterViewModel.EnableDisableButtons(true, false, true);
            }
        }

        /// <summary>
        ///     Other Personal NetWork Name
        /// </summary>
        public string TxtOPersonalNWName
        {
            get { return _txtOPersonalNWName; }

            set
            {
                _txtOPersonalNWName = value;
                NotifyPropertyChanged("TxtOPersonalNWName");
                // The SSID is written to BNCDataProvider even when it is empty. The enterprise
                // name setter differs here.
                BNCDataProvider.OtherPersonalSSID = value;
                if (!string.IsNullOrEmpty(value))
                {
                    // The same rule as PersonalSecurityTypeSelected: a named network is enough
                    // when no passkey is required. Otherwise the current passkey must validate for
                    // the selected type.
                    if (!PwdOPersonalNWPasskeyEnabled || _bncWiFiSecurityValidator.GetSecurityFromIndexAndValidatePasskey(PersonalSecurityTypeSelected, OtherPersonalNWPasskey))
                    {
                        _installerRootFooterViewModel.EnableDisableButtons(true, true, true);
                    }
                    else
                        _installerRootFooterViewModel.EnableDisableButtons(true, false, true);
                    // This return skips the final disable below, which handles the empty-name
                    // case.
                    return;
                }
                _installerRootFooterViewModel.EnableDisableButtons(true, false, true);
            }
        }

        /// <summary>
        ///     Other Enterprise NetWork Name textbox
        /// </summary>
        public string TxtOEnterpriseNWName
        {
            get { return _txtOEnterpriseNWName; }

            set
            {
                _txtOEnterpriseNWName = value;
                NotifyPropertyChanged("TxtOEnterpriseNWName");
                // An empty name only disables the button. BNCDataProvider.OtherEnterpriseSSID
                // keeps its previous value.
                if (!string.IsNullOrEmpty(value))
                {
                    // The validation reads TxtOEnterpriseNWName from the field set above, so it
                    // can run before the provider is updated.
                    ValidationForEnterpriseNetworkData();
                    BNCDataProvider.OtherEnterpriseSSID = value;
                }
                else _installerRootFooterViewModel.EnableDisableButtons(true, false, true);
            }
        }

        /// <summary>
        ///     Certificate authority property
        /// </summary>
        public string TxtCirtificateAuthority
        {
            get { return _txtCirtificateAuthority; }

            set
            {
                // A cancelled browse arrives here as null. It is stored as is, and the validation
                // treats it as empty.
                _txtCirtificateAuthority = value;
                NotifyPropertyChanged("TxtCirtificateAuthority");
                BNCDataProvider.EntprCertificateAuthority = value;
                ValidationForEnterpriseNetworkData();
            }
        }

        /// <summary>
        ///     Client Certificate Property
        /// </summary>
        public string TxtClientCirtificate
        {
            get { return _txtClientCirtificate; }

            set
            {
                _txtClientCirtificate = value;
                NotifyPropertyChanged("TxtClientCirtificate");
                BNCDataProvider.EntprClientCertification = value;
                // This routes through the certificate-controls check instead of straight to
                // validation, because the certificate's extension decides whether a private key or
                // a key password is required.
                ValidateForEnablingDisablingOfCertificateControls();
            }
        }
        /// <summary>
        ///     Client Private Key Property
        /// </summary>
        public string TxtClientPrivateKey
        {
            get { return _txtClientPrivateKey; }

            set
            {
                _txtClientPrivateKey = value;
                NotifyPropertyChanged("TxtClientPrivateKey");
                BNCDataProvider.EntprClientPrivateKey = value;
                // This runs the common enterprise check, which counts the key only while
                // ClientPrivateKeyEnabled is true.
                ValidationForEnterpriseNetworkData();
            }
        }

        /// <summary>
        ///     Enterprise Property
        /// </summary>
        public string EnterpriseUserName
        {
            get { return _enterpriseUserName; }

            set
            {
                _enterpriseUserName = value;
                NotifyPropertyChanged("EnterpriseUserName");
                ValidationForEnterpriseNetworkData();
                // Validation reads the backing field, not the provider, so storing the value after
                // validating does not change the result.
                BNCDataProvider.EnterpriseUserName = value;
            }
        }

        /// <summary>
        ///     Enterprise Password
        /// </summary>
        public string EnterprisePassword
        {
            get { return _enterprisePassword; }

            set
            {
                _enterprisePassword = value;
                NotifyPropertyChanged("EnterprisePassword");
                ValidationForEnterpriseNetworkData();
                // Empty input keeps the stored provider password. For example, after
                // MakeAllFieldsClear sets this to empty, BNCDataProvider.EnterprisePassword still
                // holds the earlier password.
                BNCDataProvider.EnterprisePassword = string.IsNullOrEmpty(value)
                    ? BNCDataProvider.EnterprisePassword
                    : value;
            }
        }

        /// <summary>
        ///     Enterprise Password
        /// </summary>
        public string EnterprisePrivateKeyPasswordPassword
        {
            get { return _enterprisePrivateKeyPasswordPassword; }

            set
            {
                _enterprisePrivateKeyPasswordPassword = value;
                NotifyPropertyChanged("EnterprisePrivateKeyPasswordPassword");
                ValidationForEnterpriseNetworkData();
                // The same rule as EnterprisePassword: an empty value leaves the provider's stored
                // key password unchanged.
                BNCDataProvider.EnterprisePrivateKeyPassword = string.IsNullOrEmpty(value)
                    ? BNCDataProvider.EnterprisePrivateKeyPassword
                    : value;
            }
        }

        #endregion

        #region "CheckBox Properties"
        /// <summary>
        ///     Radio button of Personal Network checkbox property
        /// </summary>
        public bool PersonalChecked
        {
            get { return _personalChecked; }
            set
            {
                // Only CheckForNetworkType sets this, when it restores the other-network form.
                _personalChecked = value;
                NotifyPropertyChanged("PersonalChecked");
            }
        }

        /// <summary>
        ///     Radio button of  Enterprise Network checkbox property
        /// </summary>
        public bool EnterpriseChecked
        {
            get { return _enterpriseChecked; }
            set
            {
                _enterpriseChecked = value;
                NotifyPropertyChanged("EnterpriseChecked");
            }
        }

        #endregion

        #region "TextBox Property"
        /// <summary>
        ///     Property for Other Personal Network Password
        /// </summary>
        public bool PwdOPersonalNWPasskeyEnabled
        {
            // PersonalSecurityTypeSelected sets this. TxtOPersonalNWName and
            // PersonalSecurityTypeSelected read it to decide whether a passkey is needed.
            get { return _pwdOPersonalNWPasskeyEnabled; }
            set
            {
                _pwdOPersonalNWPasskeyEnabled = value;
                NotifyPropertyChanged("PwdOPersonalNWPasskeyEnabled");
            }
        }

        /// <summary>
        ///     Property for Client Private Key
        /// </summary>
        public bool ClientPrivateKeyEnabled
        {
            // While this is false, the Private_Key requirement counts as met in
            // ValidateControlsToEnableNext.
            get { return _clientPrivateKeyEnabled; }
            set
            {
                _clientPrivateKeyEnabled = value;
                NotifyPropertyChanged("ClientPrivateKeyEnabled");
            }
        }

        /// <summary>
        /// While this is false, the Private_Key_Password requirement counts as met. It is true only
        /// for a client certificate path ending in Constants.PfxExtension.
        /// </summary>
        public bool PrivateKeyPasswordEnabled
        {
            get { return _privateKeyPasswordEnabled; }
            set
            {
                _privateKeyPasswordEnabled = value;
                NotifyPropertyChanged("PrivateKeyPasswordEnabled");
            }
        }

        public bool EnterpriseNWRBEnabled
        {
            // CheckForNetworkType sets this from the firmware version. For example, 1.47 gives
            // false, while 1.48 or higher gives true.
            get { return _enterpriseNWRBEnabled; }
            set
            {
                _enterpriseNWRBEnabled = value;
                NotifyPropertyChanged("EnterpriseNWRBEnabled");
            }
        }

        #endregion

        #region "Visibility Properties"

        /// <summary>
        ///     GridVisibility for Personal Panel
        /// </summary>
        public Visibility GrdPersonalNetworkVisibility
        {
            // LoadAllControlsInDefaultMode and CheckForNetworkType set this and the next two grid
            // visibilities. Together they decide which of the three grids is shown.
            get { return _grdPersonalSettingVisibility; }

            set
            {
                _grdPersonalSettingVisibility = value;
                NotifyPropertyChanged("GrdPersonalNetworkVisibility");
            }
        }

        /// <summary>
        ///     GridVisibility for Enterprise Panel
        /// </summary>
        public Visibility GrdEnterpriseNetworkVisibility
        {
            get { return _grdEnterpriseSettingVisibility; }

            set
            {
                _grdEnterpriseSettingVisibility = value;
                NotifyPropertyChanged("GrdEnterpriseNetworkVisibility");
            }
        }

        /// <summary>
        ///     GridVisibility for Other Panel
        /// </summary>
        public Visibility GrdOtherNetworkVisibility
        {
            get { return _grdOtherNetworkVisibility; }

            set
            {
                _grdOtherNetworkVisibility = value;
                NotifyPropertyChanged("GrdOtherNetworkVisibility");
            }
        }

        /// <summary>
        ///     GridVisibility for Other Enterprise Panel
        /// </summary>
        public Visibility GrdOtherEnterpriseNetworkVisibility
        {
            // This and the personal sub-grid visibility are always set as a pair, one Visible and
            // the other Collapsed, inside the Other grid.
            get { return _grdOtherEnterpriseNetworkVisibility; }

            set
            {
                _grdOtherEnterpriseNetworkVisibility = value;
                NotifyPropertyChanged("GrdOtherEnterpriseNetworkVisibility");
            }
        }

        /// <summary>
        ///     GridVisibility for Other Personal panel
        /// </summary>
        public Visibility GrdOtherPersonalNetworkVisibility
        {
            get { return _grdOtherPersonalNetworkVisibility; }

            set
            {
                _grdOtherPersonalNetworkVisibility = value;
                NotifyPropertyChanged("GrdOtherPersonalNetworkVisibility");
            }
        }

        /// <summary>
        /// This and the visibility properties below it are set only by
        /// ChangeTheVisibilityDependsOnSelectedAuthenticationType, from the selected type's control
        /// dictionary.
        /// </summary>
        public Visibility IdentityControlsVisibility
        {
            get { return _identityControlsVisibility; }

            set
            {
                _identityControlsVisibility = value;
                NotifyPropertyChanged("IdentityControlsVisibility");
            }
        }

        public Visibility PasswordControlsVisibility
        {
            get { return _passwordControlsVisibility; }

            set
            {
                _passwordControlsVisibility = value;
                NotifyPropertyChanged("PasswordControlsVisibility");
            }
        }

        public Visibility ClientCertificateControlsVisibility
        {
            get { return _clientCertificateControlsVisibility; }

            set
            {
                _clientCertificateControlsVisibility = value;
                NotifyPropertyChanged("ClientCertificateControlsVisibility");
            }
        }

        public Visibility PrivateKeyControlsVisibility
        {
            get { return _privateKeyControlsVisibility; }

            set
            {
                _privateKeyControlsVisibility = value;
                NotifyPropertyChanged("PrivateKeyControlsVisibility");
            }
        }

        public Visibility CACertificateControlsVisibility
        {
            get { return _caCertificateControlsVisibility; }

            set
            {
                _caCertificateControlsVisibility = value;
                NotifyPropertyChanged("CACertificateControlsVisibility");
            }
        }

        /// <summary>
        /// Visible only when the type marks CA_Cert as "Optional". The main CA controls are then
        /// also shown.
        /// </summary>
        public Visibility CACertificateControlsOptionalVisibility
        {
            get { return _caCertificateControlsOptionalVisibility; }

            set
            {
                _caCertificateControlsOptionalVisibility = value;
                NotifyPropertyChanged("CACertificateControlsOptionalVisibility");
            }
        }

        public Visibility PrivateKeyPasswordControlsVisibility
        {
            get { return _privateKeyPasswordControlsVisibility; }

            set
            {
                _privateKeyPasswordControlsVisibility = value;
                NotifyPropertyChanged("PrivateKeyPasswordControlsVisibility");
            }
        }

        /// <summary>
        /// Visible only when the type marks Private_Key_Password as "Optional". The main key
        /// password controls are then also shown.
        /// </summary>
        public Visibility PrivateKeyPasswordControlsOptionalVisibility
        {
            get { return _privateKeyPasswordControlsOptionalVisibility; }

            set
            {
                _privateKeyPasswordControlsOptionalVisibility = value;
                NotifyPropertyChanged("PrivateKeyPasswordControlsOptionalVisibility");
            }
        }

        #endregion

        #endregion"Binding Properties"

        #region "Functinal Methods"
        /// <summary>
        /// Storing Enterprise Authentication Types and corresponding data in some dictionary for checking purposes
        /// </summary>

        private void AuthenticationTypeAndControls()
        {
            // An exception is logged and swallowed, and the map is then not published to
            // GlobalSettingsProvider.
            try
            {
                // A fresh map is built on every call, so entries from an earlier call do not carry
                // over.
                _enterpriseAuthenticationTypesList = new Dictionary<string, Dictionary<string, string>>();
                foreach (var authenticationType in BNCModelInitialization.GlobalSettingsProvider.EnterpriseAuthenticationTypesList)
                {
                    // Names outside these nine cases are not added. Selecting such a name later
                    // makes the EnterpriseAuthenticationTypeSelected lookup throw.
                    switch (authenticationType)
                    {
                        case "EAP-TLS":
                            // The stored value is the provider's own dictionary object, not a
                            // copy.
                            _enterpriseAuthenticationTypesList.Add(authenticationType, BNCModelInitialization.GlobalSettingsProvider.EAPTLSList);
                            break;
                        case "EAP-TTLS-PAP":
                            _enterpriseAuthenticationTypesList.Add(authenticationType, BNCModelInitialization.GlobalSettingsProvider.EAPTTLSPAPList);
                            break;
                        case "EAP-TTLS-CHAP":
                            _enterpriseAuthenticationTypesList.Add(authenticationType, BNCModelInitialization.GlobalSettingsProvider.EAPTTLSCHAPList);
                            break;
                        case "EAP-TTLS-MS-CHAP-V2":
                            _enterpriseAuthenticationTypesList.Add(authenticationType, BNCModelInitialization.GlobalSettingsProvider.EAPTTLSMSCHAPV2List);
                            break;
                        case "EAP-PEAP-GTC":
                            _enterpriseAuthenticationTypesList.Add(authenticationType, BNCModelInitialization.GlobalSettingsProvider.EAPPEAPGTCList);
                            break;
                        case "EAP-PEAP-MS-CHAP-V2":
                            _enterpriseAuthenticationTypesList.Add(authenticationType, BNCModelInitialization.GlobalSettingsProvider.EAPPEAPMSCHAPV2List);
                            break;
                        case "EAP-PEAP-TLS":
                            _enterpriseAuthenticationTypesList.Add(authenticationType, BNCModelInitialization.GlobalSettingsProvider.EAPPEAPTLSList);
                            break;
                        case "EAP-FAST-PAC":
                            _enterpriseAuthenticationTypesList.Add(authenticationType, BNCModelInitialization.GlobalSettingsProvider.EAPFASTPACList);
                            break;
                        case "EAP-FAST-TLS":
                            _enterpriseAuthenticationTypesList.Add(authenticationType, BNCModelInitialization.GlobalSettingsProvider.EAPFASTTLSList);
                            break;
                    }
                }
                // Only reached when every Add succeeds. A duplicate name in the provider list
                // makes Add throw ArgumentException, and the assignment is skipped.
                BNCModelInitialization.GlobalSettingsProvider.AuthenticationTypeAndControls = _enterpriseAuthenticationTypesList;
            }
            catch (Exception exception)
            {
                BNCLog.WriteErrorLog(exception);
            }
        }
        /// <summary>
        /// Checking for type of Network (Personal, Enterprise, Other) in order to display the data in screen.
        /// </summary>

        private void CheckForNetworkType()
        {
            // This compares the version as a number. Versions below 1.48 turn the flag off.
            EnterpriseNWRBEnabled = !(BNCDataProvider.FirmwareVersion < 1.48);
            // A network picked from the list goes to the personal or enterprise grid. An "other"
            // network goes to the Other grid, whose form type comes from
            // BNCDataProvider.OtherNetworkType.
            if (!_installerRootViewModel.IsOtherNetworkSelected)
            {
                // Any type other than Constants.Personal, including null, is handled as
                // Enterprise.
                if (_installerRootViewModel.SelectedtNetworkType == Constants.Personal)
                {
                    GrdPersonalNetworkVisibility = Visibility.Visible;
                    GrdEnterpriseNetworkVisibility = Visibility.Collapsed;
                    _currentGrid = Constants.Personal;
                    if (!_isLoadingFirstTime) FocusChange.Invoke(Constants.Personal);
                }
                else
                {
                    GrdPersonalNetworkVisibility = Visibility.Collapsed;
                    GrdEnterpriseNetworkVisibility = Visibility.Visible;
                    // Loading sets the authentication type, which clears and re-validates the
                    // enterprise fields before the saved user name is restored.
                    LoadEnterpriseData();
                    _currentGrid = Constants.Enterprise;
                    if (!_isLoadingFirstTime) FocusChange.Invoke(Constants.Enterprise);
                }
                GrdOtherNetworkVisibility = Visibility.Collapsed;
            }
            else
            {
                GrdPersonalNetworkVisibility = Visibility.Collapsed;
                GrdEnterpriseNetworkVisibility = Visibility.Collapsed;
                GrdOtherNetworkVisibility = Visibility.Visible;
                // Any saved value other than Constants.Personal, such as null or empty, is treated
                // as Enterprise and written back as Constants.Enterprise.
                if (BNCDataProvider.OtherNetworkType == Constants.Personal)
                {
                    PersonalChecked = true;
                    GrdOtherPersonalNetworkVisibility = Visibility.Visible;
                    GrdOtherEnterpriseNetworkVisibility = Visibility.Collapsed;
                    BNCDataProvider.OtherNetworkType = Constants.Personal;
                    // Loading runs after the personal sub-grid is shown, so its setters validate
                    // against that form.
                    LoadOtherPersonalData();
                    EnterpriseChecked = false;
                    _currentGrid = Constants.OthersPersonal;
                    if (!_isLoadingFirstTime) FocusChange.Invoke(Constants.OthersPersonal);
                }
                else
                {
                    PersonalChecked = false;
                    GrdOtherPersonalNetworkVisibility = Visibility.Collapsed;
                    GrdOtherEnterpriseNetworkVisibility = Visibility.Visible;
                    BNCDataProvider.OtherNetworkType = Constants.Enterprise;
                    // Loads the type, security, name and user name, in that order, through their
                    // setters.
                    LoadOtherEnterpriseData();
                    EnterpriseChecked = true;
                    _currentGrid = Constants.OthersEnterprise;
                    if (!_isLoadingFirstTime) FocusChange.Invoke(Constants.OthersEnterprise);
                }
            }
            // From here on, CheckForNetworkType moves focus to the grid it shows.
            _isLoadingFirstTime = false;
        }

        /// <summary>
        ///     Loading the Enterprise Data
        /// </summary>
        private void LoadEnterpriseData()
        {
            // The saved values are copied before any setter runs. The type setter empties
            // EnterpriseUserName, and that setter also clears BNCDataProvider.EnterpriseUserName,
            // so without this copy the saved user name would be lost.
            _enterpriseSavedData =
                new Dictionary<string, string>
                {
                    {Constants.EnterpriseUserName, BNCDataProvider.EnterpriseUserName},
                    {Constants.EnterpriseAuthenticationTypeSelected, BNCDataProvider.EnterpriseAuthenticationType}
                };

            // A missing or empty saved type falls back to the first list entry. For example, a
            // saved "" selects EnterpriseAuthenticationTypeList[0].
            EnterpriseAuthenticationTypeSelected = string.IsNullOrEmpty(_enterpriseSavedData[Constants.EnterpriseAuthenticationTypeSelected]) ? EnterpriseAuthenticationTypeList[0] : _enterpriseSavedData[Constants.EnterpriseAuthenticationTypeSelected];
            // This is assigned after the type, because the type setter would clear it.
            EnterpriseUserName = _enterpriseSavedData[Constants.EnterpriseUserName];
        }

        /// <summary>
        ///     Loading the Other Enterprise Data
        /// </summary>
        private void LoadOtherEnterpriseData()
        {
            // The copy is taken before the setters below overwrite the provider's type, security
            // and user name.
            _othersEnterpriseSavedData =
                 new Dictionary<string, string>
                              {
                                  {Constants.EnterpriseUserName, BNCDataProvider.EnterpriseUserName},
                                  {Constants.EnterpriseAuthenticationTypeSelected, BNCDataProvider.EnterpriseAuthenticationType},
                                  {Constants.EnterpriseSecurityTypeSelected, BNCDataProvider.OtherEnterpriseSecurity},
                                  {Constants.TxtOEnterpriseNWName, BNCDataProvider.OtherEnterpriseSSID}
                              };
            // The type goes first because its setter clears every enterprise field.
            EnterpriseAuthenticationTypeSelected = string.IsNullOrEmpty(_othersEnterpriseSavedData[Constants.EnterpriseAuthenticationTypeSelected]) ? EnterpriseAuthenticationTypeList[0] : _othersEnterpriseSavedData[Constants.EnterpriseAuthenticationTypeSelected];
            EnterpriseSecurityTypeSelected = string.IsNullOrEmpty(_othersEnterpriseSavedData[Constants.EnterpriseSecurityTypeSelected]) ? EnterpriseSecurityList[0] : _othersEnterpriseSavedData[Constants.EnterpriseSecurityTypeSelected];
            // With a non-empty name, this stores the SSID and validates. With an empty one, it
            // disables the button.
            TxtOEnterpriseNWName = _othersEnterpriseSavedData[Constants.TxtOEnterpriseNWName];
            // The user name is restored last so that neither the type setter nor any later step
            // clears it.
            EnterpriseUserName = _othersEnterpriseSavedData[Constants.EnterpriseUserName];
        }
        /// <summary>
        ///     Loading the other personal Data
        /// </summary>

        private void LoadOtherPersonalData()
        {
            _othersPersonalSavedData = new Dictionary<string, string>();
            _othersPersonalSavedData.Add(Constants.TxtOPersonalNWName, BNCDataProvider.OtherPersonalSSID);
            // The provider's Constants.WEP64 and Constants.WEP128 values are converted to the
            // Constants.WEPSpace64 and Constants.WEPSpace128 forms used by the combo list. Any
            // other value passes through unchanged.
            _othersPersonalSavedData.Add(Constants.PersonalSecurityTypeSelected, BNCDataProvider.OtherPersonalSecurity == Constants.WEP64 ? Constants.WEPSpace64 : BNCDataProvider.OtherPersonalSecurity == Constants.WEP128 ? Constants.WEPSpace128 : BNCDataProvider.OtherPersonalSecurity);
            // The security type is set before the name, because the name setter reads
            // PwdOPersonalNWPasskeyEnabled, which this setter updates. The setter also writes the
            // converted form back to BNCDataProvider.OtherPersonalSecurity.
            PersonalSecurityTypeSelected = string.IsNullOrEmpty(_othersPersonalSavedData[Constants.PersonalSecurityTypeSelected]) ? PersonalSecurityTypesList[0] : _othersPersonalSavedData[Constants.PersonalSecurityTypeSelected];
            // The passkey is not restored, so the name setter validates against whatever
            // OtherPersonalNWPasskey holds at this point.
            TxtOPersonalNWName = _othersPersonalSavedData[Constants.TxtOPersonalNWName];
        }

        /// <summary>
        /// Returning the footer object so that BaseWindow_Loaded() in Utility[BaseWindow.cs]-> INSTALLER can update the data in footer after 
        /// loading the screen
        /// </summary>

        public InstallerRootFooterViewModel GetButtonPanalObject()
        {
            // This is the same instance every validation in this class updates, so any caller sees
            // the current button state.
            return _installerRootFooterViewModel;
        }

        /// <summary>
        ///     Checking if enterprise panel is visible or not
        /// </summary>
        private void LoadAllControlsInDefaultMode()
        {
            // This default shows the Other grid. CheckForNetworkType then replaces it with the grid
            // matching the saved network type.
            GrdPersonalNetworkVisibility = Visibility.Collapsed;
            // Enterprise collapsed here only means no enterprise grid is shown until
            // CheckForNetworkType chooses one.
            GrdEnterpriseNetworkVisibility = Visibility.Collapsed;
            GrdOtherNetworkVisibility = Visibility.Visible;
        }

        /// <summary>
        ///     Browsing Client Private Key file
        /// </summary>
        private void OnClickClientPrivateKeyBrowse()
        {
            // A cancelled dialog returns null, which clears the key path and counts as missing.
            TxtClientPrivateKey = BrowseCertificateFile();
        }

        /// <summary>
        ///     Browsing Client Certificate file
        /// </summary>
        private void OnClickClientCertificateBrowse()
        {
            // The setter already runs the certificate-controls check, so together with the next
            // line it runs twice for each browse.
            TxtClientCirtificate = BrowseCertificateFile();
            // This second run repeats the same branch and may invoke ClearPassword again.
            ValidateForEnablingDisablingOfCertificateControls();
        }

        /// <summary>
        ///     Method to enable/disable Private Key Password and Private key according to .crt/.pfx extension file
        /// </summary>
        private void ValidateForEnablingDisablingOfCertificateControls()
        {
            // Three cases. No certificate turns both key inputs off and empties them. A path
            // ending in Constants.PfxExtension needs only the key password. Any other path needs a
            // separate private key file.
            if (string.IsNullOrEmpty(TxtClientCirtificate))
            {
                PrivateKeyPasswordEnabled = false;
                // The first pass through either clearing branch skips the callback. After that,
                // each pass calls it.
                if (_isLoadedFirstTime)
                {
                    ClearPassword.Invoke();
                }
                _isLoadedFirstTime = true;
                ClientPrivateKeyEnabled = false;
                // Setting these re-runs validation through their setters. The key password setter
                // also keeps the old provider value, because empty input is not stored.
                TxtClientPrivateKey = string.Empty;
                EnterprisePrivateKeyPasswordPassword = string.Empty;
            }
            else if (TxtClientCirtificate.EndsWith(Constants.PfxExtension))
            {
                PrivateKeyPasswordEnabled = true;
                ClientPrivateKeyEnabled = false;
            }
            else
            {
                PrivateKeyPasswordEnabled = false;
                if (_isLoadedFirstTime)
                {
                    ClearPassword.Invoke();
                }
                _isLoadedFirstTime = true;
                ClientPrivateKeyEnabled = true;
            }
            // Runs last so that the required fields are checked against the enabled flags just
            // set.
            ValidationForEnterpriseNetworkData();
        }

        /// <summary>
        ///     Browsing Certificate Authority files
        /// </summary>
        private void OnClickCertificateAuthorityBrowse()
        {
            // A cancelled dialog returns null, which clears the CA path.
            TxtCirtificateAuthority = BrowseCertificateFile();
        }

        /// <summary>
        ///     Ence Other Personal Clicked
        /// </summary>
        private void OnClickOtherPersonal()
        {
            // The sub-grids switch, but _currentGrid is not updated.
            GrdOtherPersonalNetworkVisibility = Visibility.Visible;
            GrdOtherEnterpriseNetworkVisibility = Visibility.Collapsed;
            BNCDataProvider.OtherNetworkType = Constants.Personal;
            // Resetting to the first security type recomputes PwdOPersonalNWPasskeyEnabled. The
            // passkey field itself is not cleared.
            PersonalSecurityTypeSelected = PersonalSecurityTypesList[0];
            // An empty name always disables the button, so the form starts with the button
            // disabled.
            TxtOPersonalNWName = string.Empty;
            // This needs the view's FocusChange, because there is no null check here.
            FocusChange.Invoke(Constants.OthersPersonal);
        }

        /// <summary>
        ///     Once Other Enterprise Clicked
        /// </summary>
        private void OnClickOtherEnterprise()
        {
            GrdOtherPersonalNetworkVisibility = Visibility.Collapsed;
            GrdOtherEnterpriseNetworkVisibility = Visibility.Visible;
            BNCDataProvider.OtherNetworkType = Constants.Enterprise;
            // The type is set first because its setter clears the user name, passwords and
            // certificate paths.
            EnterpriseAuthenticationTypeSelected = EnterpriseAuthenticationTypeList[0];
            EnterpriseSecurityTypeSelected = EnterpriseSecurityList[0];
            // The type setter has already cleared this. Setting it again re-runs validation.
            EnterpriseUserName = string.Empty;
            // Setting the name last leaves the button disabled, since an empty name always
            // disables it in Other mode.
            TxtOEnterpriseNWName = string.Empty;
            FocusChange.Invoke(Constants.OthersEnterprise);
        }

        /// <summary>
        ///     Notifying changes
        /// </summary>
        private void NotifyPropertyChanged(String propertyName)
        {
            // Without subscribers, nothing is raised.
            if(PropertyChanged !=null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        ///     Method to load Certificate File from PC
        /// </summary>
        /// <returns></returns>
        private string BrowseCertificateFile()
        {
            // This uses the Windows Forms dialog. Constants.CertificateFilter limits which files
            // are listed.
            var fileDialog = new OpenFileDialog {Filter = Constants.CertificateFilter};
            // Any result other than OK, such as Cancel, returns null rather than an empty string.
            return fileDialog.ShowDialog() != DialogResult.OK ? null : fileDialog.FileName;
        }
        /// <summary>
        ///     Method to validate all Components for enabling next button
        /// </summary>
        private void ValidationForEnterpriseNetworkData()
        {
            // Three types read their own list; the others read theirs from the map that the
            // authentication-type setter uses. With no type selected, the footer state is left
            // unchanged.
            switch (EnterpriseAuthenticationTypeSelected)
            {
                // Each case keeps only the keys whose value equals Constants.TrueString. Keys with
                // any other value are not checked.
                case "EAP-TLS":
                    var tlsList = BNCModelInitialization.GlobalSettingsProvider.EAPTLSList.Where(a => a.Value == Constants.TrueString).Select(a => a.Key).ToList();
                    ValidateControlsToEnableNext(tlsList);
                    break;
                case "EAP-TTLS-MS-CHAP-V2":
                    var ttlsMsCHapV2List = BNCModelInitialization.GlobalSettingsProvider.EAPTTLSMSCHAPV2List.Where(a => a.Value == Constants.TrueString).Select(a => a.Key).ToList();
                    ValidateControlsToEnableNext(ttlsMsCHapV2List);
                    break;
                case "EAP-PEAP-MS-CHAP-V2":
                    var peapMsChapV2List = BNCModelInitialization.GlobalSettingsProvider.EAPPEAPMSCHAPV2List.Where(a => a.Value == Constants.TrueString).Select(a => a.Key).ToList();
                    ValidateControlsToEnableNext(peapMsChapV2List);
                    break;
                // These six types read their control list from the published map, keyed by the
                // current selection.
                case "EAP-TTLS-PAP":
                case "EAP-TTLS-CHAP":
                case "EAP-PEAP-GTC":
                case "EAP-PEAP-TLS":
                case "EAP-FAST-PAC":
                case "EAP-FAST-TLS":
                    var otherList = BNCModelInitialization.GlobalSettingsProvider.AuthenticationTypeAndControls[EnterpriseAuthenticationTypeSelected].Where(a => a.Value == Constants.TrueString).Select(a => a.Key).ToList();
                    ValidateControlsToEnableNext(otherList);
                    break;
            }
        }

        /// <summary>
        /// Getting the components we need to check to enable next button on selected Authentication type
        /// </summary>
        /// <param name="controls"></param>
        private void ValidateControlsToEnableNext(List<string> controls)
        {
            // In Other mode, an empty network name disables the button before any control is
            // checked.
            if (_installerRootViewModel.IsOtherNetworkSelected && string.IsNullOrEmpty(TxtOEnterpriseNWName))
                _installerRootFooterViewModel.EnableDisableButtons(true, false, true);
            else
            {
                // If the controls list is empty, the loop never runs and the footer state stays as
                // it was.
                bool canEnableNext = false;

                foreach (var control in controls)
                {
                    // Keys without a case, such as PAC, leave canEnableNext unchanged. For
                    // example, a list holding only PAC keeps false and disables the button.
                    switch (control)
                    {
                        case "Identity":
                            canEnableNext = !string.IsNullOrEmpty(EnterpriseUserName);
                            break;
                        case "Password":
                            canEnableNext = !string.IsNullOrEmpty(EnterprisePassword);
                            break;
                        case "CA_Cert":
                            canEnableNext = !string.IsNullOrEmpty(TxtCirtificateAuthority);
                            break;
                        case "Client_Cert":
                            canEnableNext = !string.IsNullOrEmpty(TxtClientCirtificate);
                            break;
                        case "Private_Key":
                            // A private key path is required only while the key input is enabled,
                            // that is, for a non-.pfx client certificate.
                            canEnableNext = (!ClientPrivateKeyEnabled || (!string.IsNullOrEmpty(TxtClientPrivateKey)));
                            break;
                        case "Private_Key_Password":
                            // A key password is required only while that input is enabled, that
                            // is, for a .pfx client certificate.
                            canEnableNext = !PrivateKeyPasswordEnabled || (!string.IsNullOrEmpty(EnterprisePrivateKeyPasswordPassword));
                            break;
                    }
                    // The first failing control disables the button and stops the loop. For
                    // example, with [Identity, Password], user name "u" and an empty password,
                    // Identity enables the button and then Password disables it.
                    if (!canEnableNext)
                    {
                        _installerRootFooterViewModel.EnableDisableButtons(true, false, true);
                        break;
                    }
                    // Enabling after each passing control means the button ends up enabled only if
                    // every control in the list passes.
                    _installerRootFooterViewModel.EnableDisableButtons(true, true, true);
                }
            }
        }
        /// <summary>
        /// Changing the visibility of controls depending on the Authentication type and data sent from back end
        /// </summary>
        /// <param name="identity"></param>
        /// <param name="password"></param>
        /// <param name="caCert"></param>
        /// <param name="clientCert"></param>
        /// <param name="privateKey"></param>
        /// <param name="privateKeyPassword"></param>
        /// <param name="pac"></param>
        private void ChangeTheVisibilityDependsOnSelectedAuthenticationType(string identity, string password, string caCert, string clientCert, string privateKey, string privateKeyPassword, string pac)
        {
            // A value that Convert.ToBoolean cannot parse throws FormatException. The exception is
            // logged, and the controls set before it keep their new visibility while the rest keep
            // their old one.
            try
            {
                // Convert.ToBoolean accepts "True" or "False" in any case, and a null string gives
                // false. Only CA_Cert and Private_Key_Password accept the "Optional" marker.
                IdentityControlsVisibility = Convert.ToBoolean(identity) ? Visibility.Visible : Visibility.Collapsed;
                PasswordControlsVisibility = Convert.ToBoolean(password) ? Visibility.Visible : Visibility.Collapsed;
                ClientCertificateControlsVisibility = Convert.ToBoolean(clientCert) ? Visibility.Visible : Visibility.Collapsed;
                PrivateKeyControlsVisibility = Convert.ToBoolean(privateKey) ? Visibility.Visible : Visibility.Collapsed;
                // "Optional" shows both the main and the optional CA controls. Any other value is
                // parsed as a boolean, and the optional controls are hidden.
                if (caCert != "Optional")
                {
                    CACertificateControlsVisibility = Convert.ToBoolean(caCert) ? Visibility.Visible : Visibility.Collapsed;
                    CACertificateControlsOptionalVisibility = Visibility.Collapsed;
                }
                else
                {
                    CACertificateControlsVisibility = Visibility.Visible;
                    CACertificateControlsOptionalVisibility = Visibility.Visible;
                }
                // The same rule as the CA certificate, applied to the private key password
                // controls.
                if (privateKeyPassword != "Optional")
                {
                    PrivateKeyPasswordControlsVisibility = Convert.ToBoolean(privateKeyPassword) ? Visibility.Visible : Visibility.Collapsed;
                    PrivateKeyPasswordControlsOptionalVisibility = Visibility.Collapsed;
                }
                else
                {
                    PrivateKeyPasswordControlsVisibility = Visibility.Visible;
                    PrivateKeyPasswordControlsOptionalVisibility = Visibility.Visible;
                }
            }
            catch (Exception exception)
            {
                BNCLog.WriteErrorLog(exception);
            }
        }

        /// <summary>
        /// Making all the fields in enterprise screen clear
        /// </summary>
        private void MakeAllFieldsClear()
        {
            // Each assignment runs its setter's validation. Clearing the user name also clears
            // BNCDataProvider.EnterpriseUserName.
            EnterpriseUserName = string.Empty;
            // Empty input leaves BNCDataProvider.EnterprisePassword unchanged, so the stored
            // password is not cleared.
            EnterprisePassword = string.Empty;
            TxtCirtificateAuthority = string.Empty;
            // Clearing the certificate also runs the empty-certificate branch, which turns off
            // both key inputs and empties them again.
            TxtClientCirtificate = string.Empty;
            TxtClientPrivateKey = string.Empty;
            // The provider's key password is kept, because its setter ignores empty input.
            EnterprisePrivateKeyPasswordPassword = string.Empty;
        }

        /// <summary>
        /// Displaying the grid according to values stored in the DB .Incase of first time loading firs grid will be displayed(Other Network)
        /// </summary>
        /// <returns></returns>
        public string GetCurrentGridToDisplay()
        {
            // This is always one of Constants.Personal, Enterprise, OthersPersonal or
            // OthersEnterprise, because the constructor runs CheckForNetworkType.
            return _currentGrid;
        }

        #endregion"Functinal Methods"
    }
    #endregion
}
