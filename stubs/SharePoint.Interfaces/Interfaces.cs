// Stand-in for the SharePoint connector interfaces: what a connector offers the plug-in, and the
// types that cross between them. A connector (stubs/LocalSite) does the server's work.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using PriraTor.PluginUtils.Common;

namespace SharePoint.Interfaces
{
    public interface ISharePointProxy
    {
        void Initialise(ConnectionOptions options, PluginSettings settings, PluginLogger logger);
        WebUrl WebUrlFromPageUrl(string page_url);
        SPNode[] GetSubNodes(string url, bool include_folders, bool include_documents);
        SPListBase DocumentLibraryFromURL(string url);
        /// <summary>The document at document_url in that library, or null when there is none.</summary>
        SPDocumentInfo GetDocumentInfo(string library_id, string document_url);
        bool DocumentFolderExists(string folder_url);
        bool CreateFolders(string folder_url);
        bool CreateDocumentSet(string document_set_url, string content_type);
        /// <summary>
        /// Stores the file at document_url. NEW adds the document, or a version when it exists;
        /// OVERWRITE replaces an existing document. A major version counts up the whole number.
        /// </summary>
        bool UploadDocument(string local_path, string document_url, string library_id, string content_type, string comments,
            List<MetadataField> fields, DocumentPermission[] permissions, bool major_version, DocumentUploadMethods method = DocumentUploadMethods.NEW);
        bool StartWorkflow(string document_url, string workflow_name);
        bool FormatDateTimeString(string value, out string formatted_value);
        SPContentTypeCollection GetContentTypes(string folder_url);
        SPContentType GetContentType(string folder_url, string content_type_id);
        SPColumnBase GetColumnById(string folder_url, Guid column_id);
        bool GetFieldValuesFromUserInfoList(string web_url, bool include_users, bool include_groups, string group,
            ref List<string> items, ref List<string> hidden_values);
        bool GetFieldValuesFromList(string web_url, string list_id, string field_name, ref List<string> items, ref List<string> hidden_values);
        SPWorkflowTemplate[] GetLibraryWorkflowTemplates(string folder_url);
        bool DownloadDocument(string document_url, string local_folder, ref string saved_path);
    }

    public class ConnectionOptions
    {
        public string Host { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Domain { get; set; }
        public bool UseClaimsAuthentication { get; set; }
        public CookieContainer ClaimsAuthenticationCookies { get; set; }
    }

    public class SharePointProxyException : Exception
    {
        public SharePointProxyException(string message, Exception inner) : base(message, inner) { }
    }

    public class WebUrl
    {
        public WebUrl(string site_url) { SiteUrl = site_url; }
        public string SiteUrl { get; }
    }

    public enum SPNodeType { NODE_SITE, NODE_LIBRARY, NODE_FOLDER, NODE_DOCUMENT }

    public class SPNode
    {
        public SPNode(string name, SPNodeType type, string url) { Name = name; Type = type; URL = url; }
        public string Name { get; }
        public SPNodeType Type { get; }
        public string URL { get; }
    }

    public class SPListBase
    {
        public SPListBase(string id, string url) { ID = id; Url = url; }
        public string ID { get; }
        public string Url { get; }
    }

    public class SPDocumentInfo
    {
        public SPDocumentInfo(string url) { Url = url; }
        public string Url { get; }
    }

    public class MetadataField
    {
        public MetadataField(string name, string value) : this(name, "Text", value) { }
        public MetadataField(string name, string type, string value) { Name = name; Type = type; Value = value; }
        public string Name { get; }
        public string Type { get; }
        public string Value { get; }
    }

    public class DocumentPermission
    {
        public DocumentPermission(string name, string[] roles) { Name = name; Roles = roles; }
        public string Name { get; }
        public string[] Roles { get; }
    }

    public enum DocumentUploadMethods { NEW, OVERWRITE }

    public class SPWorkflowTemplate
    {
        public SPWorkflowTemplate(string name) { Name = name; }
        public string Name { get; }
    }

    public class SPContentType
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public SPColumnBase[] Columns { get; set; }

        /// <summary>The column with that internal or display name, or null.</summary>
        public SPColumnBase GetColumnByName(string name)
        {
            return Columns.FirstOrDefault(c => c.Name == name) ?? Columns.FirstOrDefault(c => c.DisplayName == name);
        }
    }

    public class SPContentTypeCollection : List<SPContentType>
    {
        /// <summary>The content type with that name, or null.</summary>
        public SPContentType Find(string name)
        {
            return this.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>
    /// A column of a content type. Lookup and person values are packed as "id;#text", several
    /// joined by ";#"; a multi-choice value as ";#A;#B;#"; a choice value is its text.
    /// </summary>
    public class SPColumnBase
    {
        private const string SEPARATOR = ";#";
        private static readonly string[] SUPPORTED_TYPES = { "Text", "Note", "Number", "Currency", "DateTime", "Boolean", "Choice", "MultiChoice",
            "Lookup", "LookupMulti", "User", "UserMulti", "TaxonomyFieldType", "TaxonomyFieldTypeMulti" };

        public Guid ID { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string SharePointType { get; set; }
        /// <summary>"DateOnly" for a date column without time.</summary>
        public string Format { get; set; }
        public bool IsHidden { get; set; }
        public bool Required { get; set; }
        public int MaxLength { get; set; }
        public string DefaultValue { get; set; }
        public List<string> Choices { get; set; }
        public string LookupListID { get; set; }
        public string LookupFieldName { get; set; }
        public Guid SspId { get; set; }
        public Guid TermSetId { get; set; }

        public bool HasDefaultValue => !string.IsNullOrEmpty(DefaultValue);
        public bool IsUnsupportedType => !SUPPORTED_TYPES.Contains(SharePointType);
        public bool IsMultiValueType => SharePointType.EndsWith("Multi") || SharePointType == "MultiChoice";

        /// <summary>The host's data type for this column.</summary>
        public string PluginType
        {
            get
            {
                switch (SharePointType)
                {
                    case "Number":
                    case "Currency":
                        return "Number";
                    case "DateTime":
                        return Format == "DateOnly" ? "Date" : "Date & Time";
                    default:
                        return "Text";
                }
            }
        }

        private bool IsPairedType => SharePointType.StartsWith("Lookup") || SharePointType.StartsWith("User");

        public string PackDisplayValue(string[] display_values)
        {
            return string.Join("; ", display_values);
        }

        public string PackValue(string[] display_values, string[] values)
        {
            if (IsPairedType)
                return string.Join(SEPARATOR, values.Select((v, i) => v + SEPARATOR + display_values[i]));
            if (SharePointType == "MultiChoice")
                return SEPARATOR + string.Join(SEPARATOR, values) + SEPARATOR;
            return string.Join(SEPARATOR, values);
        }

        /// <summary>Splits a packed value into its texts and stored values; false when it is not one.</summary>
        public bool UnpackValue(string packed_value, ref string[] display_values, ref string[] values)
        {
            if (string.IsNullOrEmpty(packed_value))
                return false;

            if (IsPairedType)
            {
                string[] parts = packed_value.Split(new[] { SEPARATOR }, StringSplitOptions.None);
                if (parts.Length % 2 != 0)
                    return false;
                values = parts.Where((p, i) => i % 2 == 0).ToArray();
                display_values = parts.Where((p, i) => i % 2 == 1).ToArray();
                return true;
            }

            string[] items = SharePointType == "MultiChoice"
                ? packed_value.Split(new[] { SEPARATOR }, StringSplitOptions.RemoveEmptyEntries)
                : packed_value.Split(new[] { SEPARATOR }, StringSplitOptions.None);
            values = items;
            display_values = items;
            return true;
        }
    }
}
