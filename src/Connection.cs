using System;
using System.IO;
using System.Reflection;
using PriraTor.Interfaces;
using System.Net;
using System.Windows.Forms;
using PriraTor.PluginUtils.Common;
using SharePoint.Interfaces;
using SharePoint.ClaimsAuthentication;

namespace PriraTor.Plugins.SharePoint
{
    /// <summary>
    /// The Connection object handles creation and restoration of connections. The connection
    /// object (in this case SiteUrl implements the IConnection class.
    ///
    /// There is a significant design choice to be made in deciding on what a connection will
    /// be. A connection could be something as simple as an IP address, or as complex as an
    /// existing authorised link to a third party API.
    ///
    /// Whatever the connection represents it must support Connect(), Disconnect() and Connected().
    /// It must also support IDisposable. This connection object is passed to the
    /// Output plugin and then used to initialise the Output object.
    /// </summary>
    public class Connection : IConnection, IDisposable
    {
        private const string SITE_PARAM = "Site";
        private const string USERNAME_PARAM = "Username";
        private const string PASSWORD_PARAM = "Password";
        private const string DOMAIN_PARAM = "Domain";
        private const string CONNECTOR_PARAM = "Connector";
        private const string AUTHENTICATION_METHOD_PARAM = "AuthenticationMethod";
        private const string DEFAULT_AUTHENTICATION = "Default";
        private const string CLAIMS_AUTHENTICATION = "Claims-based";

        private Upload _uploadHandler;
        private KfiBrowse _kfiHandler;
        private Output _outputHandler;
        private Import _importHandler;

        private ISharePointProxy _sharepoint;
        private UserConfigurableParameter[] _connectionParameters;
        private Helper _helper = new Helper();
        private SPConnector_Enum _connectorType;
        private ConnectionOptions _connectionOptions;
        private WebUrl _siteurl;

        private bool _connected;
        private string _previousDocumentReference;
        
        /// <summary>
        /// Connection constructor. Connections should read IConnection documenation
        /// thoroughly to fully understand how to design a connection object.
        /// </summary>
        public Connection()
        {
            // Init vars
            _connected = false;
            // The empty string means no document has been handled yet. Disconnect resets it to the
            // same value.
            _previousDocumentReference = "";

            #region Define configuration parameters

            UserConfigurableParameter p = _helper.CreateParameter(SITE_PARAM, "SharePoint Site URL", ParameterType.STRING, "",
                "The URL (or server name) of the SharePoint site to connect to", false);
            _helper.AddParameter(ref _connectionParameters, ref p);

            p = _helper.CreateParameter(USERNAME_PARAM, USERNAME_PARAM, ParameterType.STRING, "",
                "Username on the server (leave blank to use local credentials)", false);
            _helper.AddParameter(ref _connectionParameters, ref p);

            p = _helper.CreateParameter(PASSWORD_PARAM, PASSWORD_PARAM, ParameterType.PASSWORD, "",
                "Password on the server (leave blank to use local credentials)", false);
            _helper.AddParameter(ref _connectionParameters, ref p);

            p = _helper.CreateParameter(DOMAIN_PARAM, DOMAIN_PARAM, ParameterType.STRING, "",
                "Domain of the server (leave blank to use local credentials)", false);
            _helper.AddParameter(ref _connectionParameters, ref p);

            // The required selections default to "Standard" and DEFAULT_AUTHENTICATION. Connect
            // maps these to connector and sign-in choices by exact text, so the lookup values and
            // the cases in Connect must stay in step.
            p = _helper.CreateParameter(CONNECTOR_PARAM, CONNECTOR_PARAM, ParameterType.SELECTION, "Standard", "", true);
            p.Tooltip = "Select the SharePoint connector to use. Please note the 'Advanced' option is only applicable to SP2010.";
            p.LookupValues = new string[] { "Standard", "Advanced" };
            _helper.AddParameter(ref _connectionParameters, ref p);

            p = _helper.CreateParameter(AUTHENTICATION_METHOD_PARAM, "Authentication Method", ParameterType.SELECTION, DEFAULT_AUTHENTICATION, "", true);
            p.Tooltip = "Select the authentication method required for this connection. Use 'Claims-based' if your are connecting to a SharePoint Online server";
            p.LookupValues = new string[] { DEFAULT_AUTHENTICATION, CLAIMS_AUTHENTICATION };
            _helper.AddParameter(ref _connectionParameters, ref p);

            #endregion

            // The handler is attached per instance and removed only in IDisposable.Dispose. A
            // Connection that is never disposed keeps its handler on the AppDomain, and each extra
            // instance adds another handler.
            AppDomain.CurrentDomain.AssemblyResolve += this.ConnectorAssemblyResolve;
        }
        #region Properties

        public ISharePointProxy SharePoint
        {
            get
            {
                return _sharepoint;
            }
        }
        public string SharePointURL
        {
            get
            {
                // _siteurl is set only by a successful Connect, so the check avoids dereferencing
                // it before the first connection.
                if (!_connected)
                {
                    return "";
                }
                else
                {
                    return _siteurl.SiteUrl;
                }
            }
        }
        public ConnectionOptions ConnectionOptions
        {
            get
            {
                return _connectionOptions;
            }
        }
        public PluginLogger Logger { get; private set; }
        public PluginSettings Settings { get; private set; }

        public bool Connected
        {
            get
            {
                return _connected;
            }
        }

        public string PreviousDocumentReference
        {
            get { return _previousDocumentReference; }
            set { _previousDocumentReference = value; }
        }
        #endregion Properties

        #region IConnection implementation

        /// <summary>
        /// Called when the outer application initialises the connection.
        /// Sets up logging, settings and the child plugin handlers.
        /// </summary>
        /// <returns></returns>
        public bool Initialise(ref ISystemSettings system_settings, ref ILogging plugin_log)
        {
            Logger = new PluginLogger(plugin_log);
            Settings = new PluginSettings(system_settings, Logger);

            // Load upload plugin
            _uploadHandler = new Upload(this);
            _kfiHandler = new KfiBrowse(this);
            _outputHandler = new Output(this);
            _importHandler = new Import(this);
            return true;
        }

        /// <summary>
        /// Establishes the authenticated connection with SharePoint.
        /// </summary>
        /// <returns>Connection status</returns>
        public bool Connect(ref UserConfigurableParameter[] connection_parameters)
        {
            try
            {
                // Calling Connect while already connected skips everything and returns true, so
                // new parameter values take effect only after Disconnect.
                if (!_connected)
                {
                    _connectionOptions = new ConnectionOptions();

                    // check the connection parameters
                    foreach (UserConfigurableParameter c in connection_parameters)
                    {
                        switch (c.ID)
                        {
                            case SITE_PARAM:
                                _connectionOptions.Host = Settings.ReplacePlaceholders(c.Value, true, true, false);
                                break;

                            case USERNAME_PARAM:
                                _connectionOptions.UserName = Settings.ReplacePlaceholders(c.Value, true, true, false);
                                break;

                            case PASSWORD_PARAM:
                                // The last flag differs only for the password, where it is true
                                // for this call alone; the other fields pass false.
                                _connectionOptions.Password = Settings.ReplacePlaceholders(c.Value, true, true, true);
                                break;

                            case DOMAIN_PARAM:
                                _connectionOptions.Domain = Settings.ReplacePlaceholders(c.Value, true, true, false);
                                break;

                            case AUTHENTICATION_METHOD_PARAM:
                                // Any value other than the exact "Claims-based" text, including a
                                // different case, selects default authentication.
                                _connectionOptions.UseClaimsAuthentication = (c.Value == CLAIMS_AUTHENTICATION);
                                break;

                            case CONNECTOR_PARAM:
                                switch (c.Value)
                                {
                                    case "Standard":
                                        _connectorType = SPConnector_Enum.WebServices;
                                        break;
                                    case "Advanced":
                                        _connectorType = SPConnector_Enum.ClientObjectModel;
                                        break;
                                }
                                break;
                        }
                    }

                    // Checks
                    if (string.IsNullOrEmpty(_connectionOptions.Host))
                    {
                        Logger.LogWarnSevere("Connection parameter 'Site' is null or empty.");
                        Logger.LogUserErrorMessage("Site Url has not been specified.");
                        return false;
                    }

                    // Add scheme prefix 
                    if (SPHelper.IsValidHostName(_connectionOptions.Host))
                    {
                        _connectionOptions.Host = string.Format("http://{0}/", _connectionOptions.Host);
                    }

                    // The Uri constructor throws on text that is not an absolute URI. That case
                    // reaches the general catch below, so the IsAbsoluteUri branch does not report
                    // it.
                    Uri hostUri = new Uri(_connectionOptions.Host);
                    if (!hostUri.IsAbsoluteUri)
                    {
                        Logger.LogWarnSevere(string.Format("Could not connect, server URL is not an absolute URL: '{0}'", _connectionOptions.Host));
                        Logger.LogUserErrorMessage(string.Format("Could not connect to SharePoint server.\nServer URL is not an absolute URL: '{0}'", _connectionOptions.Host));
                        return false;
                    }

                    // if using Claims based authentication (SharePoint Online) then authenticate
                    // using ActiveFederationAuthentication and cache the returned Cookie Container
                    // This cookie container will be used by SPWebRequest in each subsequent API call
                    // on the proxy connectors
                    if (_connectionOptions.UseClaimsAuthentication && hostUri.Authority.EndsWith("sharepoint.com", StringComparison.CurrentCultureIgnoreCase))
                    {
                        try
                        {
                            Logger.LogInfoNormal("Initialising MsOnlineClaimsHelper. Username=" + _connectionOptions.UserName);
                            MsOnlineClaimsHelper helper = new MsOnlineClaimsHelper(new System.Uri(_connectionOptions.Host), _connectionOptions.UserName, _connectionOptions.Password, true);
                            Logger.LogInfoNormal("Attempting to obtain authentication cookies");
                            // The cookie container travels inside _connectionOptions to the proxy
                            // through Initialise below. This must happen before
                            // _sharepoint.Initialise, or the proxy starts without the cookies.
                            _connectionOptions.ClaimsAuthenticationCookies = helper.GetCookieContainer();
                        }
                        catch (Exception ex)
                        {
                            Logger.LogWarnSevere("Claims-based authentication failed - " + ex.Message);
                            // Unlike the other failure paths, this one logs no user-facing error
                            // message, so the user sees only that Connect returned false.
                            return false;
                        }
                    }

                    // _connectorType keeps the value from the last Connect whenever the Connector
                    // parameter is absent or not "Standard"/"Advanced". On first use it keeps the
                    // enum's default value.
                    _sharepoint = GetSharePointProxy(_connectorType);
                    _sharepoint.Initialise(_connectionOptions, Settings, Logger);
                    // The site URL reported to others comes from the proxy's reading of the page
                    // URL, not from the host text the user typed.
                    WebUrl web = _sharepoint.WebUrlFromPageUrl(_connectionOptions.Host);
                    _siteurl = web;

                    // use the web as the connection
                    Logger.LogInfoDetail(string.Format("Connected to {0}", web.SiteUrl));
                    // This is set only after every step has succeeded, so any exception leaves the
                    // connection marked as not connected and Connect returns false.
                    _connected = true;
                }
            }
            catch (FileNotFoundException ex)
            {
                // The client-runtime check keys on the missing file's name prefix. A missing
                // connector library of our own falls to the generic "File not found" message.
                if (ex.FileName.StartsWith("Microsoft.SharePoint.Client", StringComparison.CurrentCultureIgnoreCase))
                {
                    Logger.LogException(ex);
                    Logger.LogUserErrorMessage("SharePoint 2010 Client Runtime is not installed.");
                }
                else
                {
                    Logger.LogException(ex);
                    Logger.LogUserErrorMessage(string.Format("File not found: {0}", ex.FileName));
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                Logger.LogUserErrorMessage("Could not connect to SharePoint server. Check credentials or server connection.");
            }

            return _connected;
        }

        /// <summary>
        /// Get an instance of the connector which can be used to connect to SharePoint.
        /// </summary>
        /// <param name="connector">The connector type.</param>
        /// <returns>An ISharePointProxy that can be used for communication with SharePoint, or null.</returns>
        private ISharePointProxy GetSharePointProxy(SPConnector_Enum connector)
        {
            ISharePointProxy proxy = null;
            string proxyAssemblyName = "";

            try
            {
                // Create the proxy connector according to the specified connector.
                switch (connector)
                {
                    // An unrecognised connector value leaves proxyAssemblyName empty. The combined
                    // path is then just the plugin folder, LoadFile throws, and null is returned.
                    case SPConnector_Enum.WebServices:
                        proxyAssemblyName = "SharePoint2007.WebServices.dll";
                        break;
                    case SPConnector_Enum.ClientObjectModel:
                        proxyAssemblyName = "SharePoint2010.ClientObjectModel.dll";
                        break;
                }

                // Connector libraries are found beside this plugin's own file, not in the host
                // application's folder.
                string assemblypath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string proxypath = Path.Combine(assemblypath, proxyAssemblyName);

                // LoadFile loads from this exact path in its own load context. That is why the
                // shared dependencies the connector needs are served by ConnectorAssemblyResolve
                // rather than by probing.
                foreach (Type type in Assembly.LoadFile(proxypath).GetTypes())
                {
                    // The first type found that implements ISharePointProxy is created and the
                    // search stops, so the connector library should expose exactly one such type
                    // with a public parameterless constructor.
                    if (type.GetInterface(typeof(ISharePointProxy).Name, false) != null)
                    {
                        Logger.LogInfoNormal("Found interface in assembly: " + proxypath);
                        proxy = (ISharePointProxy)Activator.CreateInstance(type);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and turned into null. Connect then calls Initialise on the
                // null, and the resulting exception is caught by Connect's general handler, so the
                // user also sees its connection error message.
                proxy = null;
                Logger.LogErrorSevere("SPConnection.GetSharePointProxy: " + ex.Message);
                Logger.LogUserErrorMessage("Unable to load SharePoint connector: " + ex.Message);
            }
            return proxy;
        }

        /// <summary>
        /// Attempts to resolve referenced assemblies.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="args">The assembly reference resolve event arguments.</param>
        /// <returns></returns>
        private Assembly ConnectorAssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Only the part of the requested name before the first comma is compared, so
            // "SharePoint.Taxonomy, Version=..., Culture=..." matches "SharePoint.Taxonomy". Names
            // outside this list return null, which leaves the request to any other AssemblyResolve
            // handlers and lets the load fail as usual.
            string[] assemblies = new string[] { "SharePoint.Taxonomy", "SharePoint.ClaimsAuthentication", "SharePoint Interfaces" };
            int commaIndex = args.Name.IndexOf(",");
            string requestedName = commaIndex < 0 ? args.Name : args.Name.Substring(0, commaIndex);
            foreach (string assemblyName in assemblies)
            {
                if (assemblyName == requestedName)
                {
                    string assemblypath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    string resolvepath = Path.Combine(assemblypath, assemblyName + ".dll");
                    // A listed name whose file is not beside this plugin falls through to null
                    // rather than throwing. The runtime then raises its own load failure for the
                    // caller.
                    if (File.Exists(resolvepath))
                    {
                        Logger.LogInfoDetail("Resolving assembly: " + args.Name);
                        return Assembly.LoadFrom(resolvepath);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Called when the outer application needs to close down the connetion.
        /// Do any necessary cleanup here.
        /// </summary>
        /// <returns></returns>
        public void Disconnect(bool full_disconnect)
        {
            // _sharepoint and _siteurl are kept. SharePointURL is guarded by _connected, but the
            // SharePoint property still returns the old proxy after disconnecting.
            _connected = false;
            _previousDocumentReference = "";
            // This resets the options to the default value of ConnectionOptions. The next Connect
            // builds a new instance anyway.
            _connectionOptions = default(ConnectionOptions);
            Logger.LogInfoDetail("Disconnected");
        }

        /// <summary>
        /// This function is called when the user clicks on the "..." button next to an
        /// editable plugin custom field. When the user is done, the value selected
        /// should be returned in the string out parameter.
        /// </summary>
        /// <returns>0 - Cancel; >0 - Success; 2 - Discard Batch; </returns>
        public int EditCustomParameter(string parameter_id, ref UserConfigurableParameter[] field_parameters, ref string value_out)
        {
            // Returning 0 reports Cancel for every custom field, and value_out is not touched.
            return 0;
        }

        /// <summary>
        /// Returns recently manipulated documents
        /// eg Previous document uploaded to repository
        /// </summary>
        /// <param name="property_id">0: DocumentReference,1: DocumentVersion,2: DocumentReference_NewFile,3: DocumentReference_NewVersion,4: DocumentReference_Edited   <br />
        /// Look of uses in output/upload e.g. previous document uploaded to a repository. <br />    
        /// A plugin can request values using this function</param>
        /// <param name="value_out">Value</param>
        /// <returns></returns>
        public int RecentDocumentProperty(int property_id, ref string value_out)
        {
            switch (property_id)
            {
                // Property 0 always yields an empty string, and 2 yields fixed text. Properties 1,
                // 3 and 4 all return the last stored reference. The return value is 1 for a known
                // id and 0 otherwise, in which case value_out is left unchanged.
                case 0:
                    value_out = "";
                    return 1;
                case 1:
                    value_out = _previousDocumentReference;
                    return 1;
                case 2:
                    value_out = "Document URL";
                    return 1;
                case 3:
                    value_out = _previousDocumentReference;
                    return 1;
                case 4:
                    value_out = _previousDocumentReference;
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Called when self + child plugins are instantiated.
        /// Allows one plugin to pass connection parameters/information to other plugins.
        /// </summary>
        public UserConfigurableParameter[] ConnectionParameters
        {
            get
            {
                return _connectionParameters;
            }
        }

        /// <summary>
        /// Called when we need to get the file type plugin,
        /// </summary>
        public IUpload UploadHandler
        {
            get
            {
                return _uploadHandler;
            }
        }

        /// <summary>
        /// Called when we need to get the file type plugin,
        /// </summary>
        public IImport ImportHandler
        {
            get
            {
                return _importHandler;
            }
        }

        /// <summary>
        /// Called when we need to get the 'kfi results' plugin,
        /// </summary>
        public IKFI KFIHandler
        {
            get
            {
                return _kfiHandler;
            }
        }

        public IOutput OutputHandler
        {
            get
            {
                return _outputHandler;
            }
        }
        #endregion IConnection implementation

        #region IDisposable support

        /// <summary>
        /// Clear up the resolve event
        /// </summary>
        void IDisposable.Dispose()
        {
            AppDomain.CurrentDomain.AssemblyResolve -= this.ConnectorAssemblyResolve;
        }

        #endregion
    }
}
