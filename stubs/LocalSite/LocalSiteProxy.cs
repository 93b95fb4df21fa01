// Stand-in for a SharePoint connector: does the server's work on the local folder that
// SiteFolder maps URLs onto. A document's content type, metadata, permissions, versions and
// started workflows are recorded beside it in ".<name>.xml"; a document set records its content
// type the same way.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using PriraTor.PluginUtils.Common;
using SharePoint.Interfaces;

namespace SharePoint.LocalSite
{
    public class LocalSiteProxy : ISharePointProxy
    {
        private PluginLogger _logger;

        public void Initialise(ConnectionOptions options, PluginSettings settings, PluginLogger logger)
        {
            _logger = logger;
            if (options.UseClaimsAuthentication && new Uri(options.Host).Host.EndsWith("sharepoint.com", StringComparison.OrdinalIgnoreCase)
                && options.ClaimsAuthenticationCookies == null)
            {
                throw new UnauthorizedAccessException("Claims-based authentication cookies are missing");
            }
            _logger.LogInfoDetail("Local site connector using " + SiteFolder.Root);
        }

        public WebUrl WebUrlFromPageUrl(string page_url)
        {
            return new WebUrl(SiteFolder.SiteUrl(page_url));
        }

        public SPNode[] GetSubNodes(string url, bool include_folders, bool include_documents)
        {
            string folder = SiteFolder.PathOf(url);
            bool is_site = SiteFolder.SiteDepth(url) == SiteFolder.Segments(url).Length;
            string base_url = new Uri(url).AbsoluteUri.TrimEnd('/') + "/";
            List<SPNode> nodes = new List<SPNode>();

            foreach (string sub_folder in Directory.GetDirectories(folder).Where(Visible).OrderBy(d => d))
            {
                string name = Path.GetFileName(sub_folder);
                SPNodeType type = !is_site ? SPNodeType.NODE_FOLDER
                    : File.Exists(Path.Combine(sub_folder, SiteFolder.SITE_FILE)) ? SPNodeType.NODE_SITE : SPNodeType.NODE_LIBRARY;
                if (include_folders || type != SPNodeType.NODE_FOLDER)
                    nodes.Add(new SPNode(name, type, base_url + Uri.EscapeDataString(name)));
            }

            if (include_documents && !is_site)
            {
                foreach (string file in Directory.GetFiles(folder).Where(Visible).OrderBy(f => f))
                {
                    string name = Path.GetFileName(file);
                    nodes.Add(new SPNode(name, SPNodeType.NODE_DOCUMENT, base_url + Uri.EscapeDataString(name)));
                }
            }
            return nodes.ToArray();
        }

        public SPListBase DocumentLibraryFromURL(string url)
        {
            int depth = SiteFolder.SiteDepth(url);
            if (depth < 0 || SiteFolder.Segments(url).Length <= depth)
                return null;

            string library_url = SiteFolder.UrlOf(url, depth + 1);
            if (!Directory.Exists(SiteFolder.PathOf(library_url)))
                return null;

            using (MD5 md5 = MD5.Create())
            {
                return new SPListBase(new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(library_url.ToLowerInvariant()))).ToString(), library_url);
            }
        }

        public SPDocumentInfo GetDocumentInfo(string library_id, string document_url)
        {
            return File.Exists(SiteFolder.PathOf(document_url)) && DocumentLibraryFromURL(document_url)?.ID == library_id
                ? new SPDocumentInfo(document_url) : null;
        }

        public bool DocumentFolderExists(string folder_url)
        {
            return Directory.Exists(SiteFolder.PathOf(folder_url));
        }

        public bool CreateFolders(string folder_url)
        {
            if (DocumentLibraryFromURL(folder_url) == null)
            {
                _logger.LogWarnNormal("Folders can only be created in a document library: " + folder_url);
                return false;
            }
            Directory.CreateDirectory(SiteFolder.PathOf(folder_url));
            return true;
        }

        public bool CreateDocumentSet(string document_set_url, string content_type)
        {
            if (!string.IsNullOrEmpty(content_type) && GetContentTypes(document_set_url).Find(content_type) == null)
            {
                _logger.LogWarnNormal("Unknown content type: " + content_type);
                return false;
            }
            if (!CreateFolders(document_set_url))
                return false;

            string path = SiteFolder.PathOf(document_set_url);
            XElement record = ReadRecord(path);
            record.SetAttributeValue("contentType", content_type);
            record.SetAttributeValue("documentSet", true);
            WriteRecord(path, record);
            return true;
        }

        public bool UploadDocument(string local_path, string document_url, string library_id, string content_type, string comments,
            List<MetadataField> fields, DocumentPermission[] permissions, bool major_version, DocumentUploadMethods method = DocumentUploadMethods.NEW)
        {
            string path = SiteFolder.PathOf(document_url);
            if (DocumentLibraryFromURL(document_url)?.ID != library_id || !Directory.Exists(Path.GetDirectoryName(path)))
            {
                _logger.LogWarnNormal("No library folder for " + document_url);
                return false;
            }
            if (method == DocumentUploadMethods.OVERWRITE && !File.Exists(path))
            {
                _logger.LogWarnNormal("No document to overwrite at " + document_url);
                return false;
            }
            if (!string.IsNullOrEmpty(content_type) && GetContentTypes(document_url).Find(content_type) == null)
            {
                _logger.LogWarnNormal("Unknown content type: " + content_type);
                return false;
            }

            File.Copy(local_path, path, true);

            XElement record = ReadRecord(path);
            if (!string.IsNullOrEmpty(content_type))
                record.SetAttributeValue("contentType", content_type);
            foreach (MetadataField field in fields)
            {
                record.Elements("field").Where(f => (string)f.Attribute("name") == field.Name).Remove();
                record.Add(new XElement("field", new XAttribute("name", field.Name), new XAttribute("type", field.Type), field.Value));
            }
            if (permissions != null)
            {
                record.Elements("permission").Remove();
                foreach (DocumentPermission permission in permissions)
                    record.Add(new XElement("permission", new XAttribute("name", permission.Name), new XAttribute("roles", string.Join(",", permission.Roles))));
            }

            string[] last = ((string)record.Elements("version").LastOrDefault()?.Attribute("label") ?? "0.0").Split('.');
            string label = major_version ? $"{int.Parse(last[0]) + 1}.0" : $"{last[0]}.{int.Parse(last[1]) + 1}";
            record.Add(new XElement("version", new XAttribute("label", label), new XAttribute("comments", comments ?? "")));
            WriteRecord(path, record);

            _logger.LogInfoNormal($"Stored {document_url} as version {label}");
            return true;
        }

        public bool StartWorkflow(string document_url, string workflow_name)
        {
            string path = SiteFolder.PathOf(document_url);
            if (!File.Exists(path) || !GetLibraryWorkflowTemplates(document_url).Any(t => t.Name == workflow_name))
            {
                _logger.LogWarnNormal($"Workflow '{workflow_name}' cannot start on {document_url}");
                return false;
            }
            XElement record = ReadRecord(path);
            record.Add(new XElement("workflow", new XAttribute("name", workflow_name)));
            WriteRecord(path, record);
            return true;
        }

        public bool FormatDateTimeString(string value, out string formatted_value)
        {
            DateTime date;
            DateTimeStyles styles = DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal;
            bool parsed = DateTime.TryParse(value, CultureInfo.CurrentCulture, styles, out date)
                || DateTime.TryParse(value, CultureInfo.InvariantCulture, styles, out date);
            formatted_value = parsed ? date.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture) : "";
            return parsed;
        }

        public SPContentTypeCollection GetContentTypes(string folder_url)
        {
            XElement site;
            try
            {
                site = SiteFolder.SiteData(folder_url);
            }
            catch (Exception ex)
            {
                throw new SharePointProxyException("Unable to read the content types of " + folder_url, ex);
            }

            SPContentTypeCollection content_types = new SPContentTypeCollection();
            foreach (XElement content_type in site.Elements("contentType"))
            {
                content_types.Add(new SPContentType
                {
                    ID = (string)content_type.Attribute("id"),
                    Name = (string)content_type.Attribute("name"),
                    Columns = content_type.Elements("column").Select(ColumnFrom).ToArray()
                });
            }
            return content_types;
        }

        public SPContentType GetContentType(string folder_url, string content_type_id)
        {
            return GetContentTypes(folder_url).FirstOrDefault(c => c.ID == content_type_id);
        }

        public SPColumnBase GetColumnById(string folder_url, Guid column_id)
        {
            return GetContentTypes(folder_url).SelectMany(c => c.Columns).FirstOrDefault(c => c.ID == column_id);
        }

        public bool GetFieldValuesFromUserInfoList(string web_url, bool include_users, bool include_groups, string group,
            ref List<string> items, ref List<string> hidden_values)
        {
            XElement site = SiteFolder.SiteData(web_url);
            IEnumerable<XElement> users = site.Elements("user");

            if (!string.IsNullOrEmpty(group))
            {
                string[] names = group.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(n => n.Trim()).ToArray();
                XElement[] groups = site.Elements("group").Where(g => names.Contains((string)g.Attribute("name"))).ToArray();
                if (groups.Length != names.Length)
                {
                    _logger.LogWarnNormal("Unknown user group: " + group);
                    return false;
                }
                string[] members = groups.SelectMany(g => ((string)g.Attribute("members") ?? "").Split(',')).ToArray();
                users = users.Where(u => members.Contains((string)u.Attribute("id")));
            }

            List<XElement> entries = new List<XElement>();
            if (include_users)
                entries.AddRange(users);
            if (include_groups && string.IsNullOrEmpty(group))
                entries.AddRange(site.Elements("group"));

            foreach (XElement entry in entries)
            {
                items.Add((string)entry.Attribute("name"));
                hidden_values.Add((string)entry.Attribute("id"));
            }
            return true;
        }

        public bool GetFieldValuesFromList(string web_url, string list_id, string field_name, ref List<string> items, ref List<string> hidden_values)
        {
            XElement list = SiteFolder.SiteData(web_url).Elements("list").FirstOrDefault(l => (string)l.Attribute("id") == list_id);
            if (list == null)
                return false;

            foreach (XElement item in list.Elements("item"))
            {
                items.Add((string)item.Attribute(field_name) ?? "");
                hidden_values.Add((string)item.Attribute("id"));
            }
            return true;
        }

        public SPWorkflowTemplate[] GetLibraryWorkflowTemplates(string folder_url)
        {
            SPListBase library = DocumentLibraryFromURL(folder_url);
            if (library == null)
                return new SPWorkflowTemplate[0];

            string library_name = SiteFolder.Segments(library.Url).Last();
            return SiteFolder.SiteData(folder_url).Elements("workflow")
                .Where(w => w.Attribute("library") == null || (string)w.Attribute("library") == library_name)
                .Select(w => new SPWorkflowTemplate((string)w.Attribute("name"))).ToArray();
        }

        public bool DownloadDocument(string document_url, string local_folder, ref string saved_path)
        {
            string path = SiteFolder.PathOf(document_url);
            if (!File.Exists(path))
            {
                _logger.LogWarnNormal("No document at " + document_url);
                return false;
            }
            string target = Path.Combine(local_folder, Path.GetFileName(path));
            File.Copy(path, target, true);
            saved_path = target;
            return true;
        }

        private static bool Visible(string path)
        {
            return !Path.GetFileName(path).StartsWith(".") && Path.GetFileName(path) != SiteFolder.SITE_FILE;
        }

        private static SPColumnBase ColumnFrom(XElement column)
        {
            return new SPColumnBase
            {
                ID = SiteFolder.GuidOf(column, "id"),
                Name = (string)column.Attribute("name"),
                DisplayName = (string)column.Attribute("displayName") ?? (string)column.Attribute("name"),
                Description = (string)column.Attribute("description") ?? "",
                SharePointType = (string)column.Attribute("type"),
                Format = (string)column.Attribute("format") ?? "",
                IsHidden = (bool?)column.Attribute("hidden") ?? false,
                Required = (bool?)column.Attribute("required") ?? false,
                MaxLength = (int?)column.Attribute("maxLength") ?? 255,
                DefaultValue = (string)column.Attribute("default") ?? "",
                Choices = column.Elements("choice").Select(c => c.Value).ToList(),
                LookupListID = (string)column.Attribute("list") ?? "",
                LookupFieldName = (string)column.Attribute("field") ?? "",
                SspId = SiteFolder.GuidOf(column, "sspId"),
                TermSetId = SiteFolder.GuidOf(column, "termSetId")
            };
        }

        private static string RecordPath(string path)
        {
            return Path.Combine(Path.GetDirectoryName(path), "." + Path.GetFileName(path) + ".xml");
        }

        private static XElement ReadRecord(string path)
        {
            return File.Exists(RecordPath(path)) ? XDocument.Load(RecordPath(path)).Root : new XElement("item");
        }

        private static void WriteRecord(string path, XElement record)
        {
            record.Save(RecordPath(path));
        }
    }
}
