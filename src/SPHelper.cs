using System;
using System.Linq;
using PriraTor.Interfaces;

namespace PriraTor.Plugins.SharePoint
{
    /// <summary>
    /// Shared lookups of parameters and fields, and the URL and name rules of SharePoint.
    /// </summary>
    internal static class SPHelper
    {
        /// <summary>
        /// The data types an upload field can take.
        /// </summary>
        internal static readonly string[] AllDataTypes = { "Text", "Number", "Date", "Date & Time" };

        /// <summary>
        /// Characters SharePoint does not allow in a document name.
        /// </summary>
        private static readonly char[] INVALID_NAME_CHARACTERS = { '#', '%', '&', '*', ':', '<', '>', '?', '\\', '/', '{', '|', '}', '~' };

        /// <summary>
        /// Finds the parameter whose ID matches. When there is none, param is a new, empty
        /// parameter and false is returned.
        /// </summary>
        internal static bool FindParamByName(UserConfigurableParameter[] parameters, string id, out UserConfigurableParameter param)
        {
            param = parameters?.FirstOrDefault(p => p.ID == id);
            if (param != null)
            {
                return true;
            }
            param = new UserConfigurableParameter();
            return false;
        }

        /// <summary>
        /// The value of the parameter with that ID, or an empty string.
        /// </summary>
        internal static string GetParameterValueById(UserConfigurableParameter[] parameters, string id)
        {
            UserConfigurableParameter param;
            FindParamByName(parameters, id, out param);
            return param.Value;
        }

        /// <summary>
        /// The value of the upload field with that name, or an empty string.
        /// </summary>
        internal static string GetUploadFieldValue(UploadTargetField[] fields, string field_name)
        {
            UploadTargetField field = fields?.FirstOrDefault(f => f.FieldName == field_name);
            return field != null ? field.Value : "";
        }

        /// <summary>
        /// True for a bare host name or address such as "server", false for a URL.
        /// </summary>
        internal static bool IsValidHostName(string host)
        {
            return Uri.CheckHostName(host) != UriHostNameType.Unknown;
        }

        /// <summary>
        /// Joins a URL and a relative path with exactly one "/", e.g. "http://a/b/" and "/c"
        /// give "http://a/b/c".
        /// </summary>
        internal static string UrlJoin(string url, string path)
        {
            return url.TrimEnd('/') + "/" + path.TrimStart('/');
        }

        internal static bool IsDocumentNameValid(string name)
        {
            return !string.IsNullOrEmpty(name) && name.IndexOfAny(INVALID_NAME_CHARACTERS) == -1;
        }

        /// <summary>
        /// The unescaped path of a URL below its host, without the outer "/", e.g.
        /// "http://a/Shared%20Documents/x" gives "Shared Documents/x"; the host alone gives "".
        /// </summary>
        internal static string FileRefFromURL(string url)
        {
            return Uri.UnescapeDataString(new Uri(url).AbsolutePath).Trim('/');
        }

        /// <summary>
        /// Compares two URLs whatever their escaping, letter case and trailing "/".
        /// </summary>
        internal static bool IsUrlEqual(string first_url, string second_url)
        {
            return string.Equals(Uri.UnescapeDataString(first_url).TrimEnd('/'), Uri.UnescapeDataString(second_url).TrimEnd('/'),
                StringComparison.OrdinalIgnoreCase);
        }
    }
}
