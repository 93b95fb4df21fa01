namespace PriraTor.Plugins.SharePoint
{
    /// <summary>
    /// Whether a connection uses Web Services or CSOM.
    /// </summary>
    enum SPConnector_Enum
    {
        /// <summary>
        /// Declaration order fixes the numbers: WebServices is 0, ClientObjectModel is 1.
        /// </summary>
        WebServices,
        ClientObjectModel
    }
}
