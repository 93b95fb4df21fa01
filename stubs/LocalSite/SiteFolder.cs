// Stand-in for a SharePoint server: maps a URL onto a local folder. The folder named by the
// SHAREPOINT_STANDIN_ROOT environment variable holds one folder per host name; below it a URL's
// path is a path of folders. A folder holding site.xml is a site, the site's other sub-folders
// are its libraries, and below them are folders and documents. site.xml lists the site's content
// types, lookup lists, users and groups, workflow templates and term store.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace SharePoint.LocalSite
{
    internal static class SiteFolder
    {
        internal const string ROOT_VARIABLE = "SHAREPOINT_STANDIN_ROOT";
        internal const string SITE_FILE = "site.xml";

        internal static string Root
        {
            get
            {
                string root = Environment.GetEnvironmentVariable(ROOT_VARIABLE);
                if (string.IsNullOrEmpty(root) || !Directory.Exists(root))
                    throw new DirectoryNotFoundException($"The sites folder named by {ROOT_VARIABLE} does not exist: '{root}'");
                return root;
            }
        }

        /// <summary>The path segments of a URL, unescaped.</summary>
        internal static string[] Segments(string url)
        {
            return Uri.UnescapeDataString(new Uri(url).AbsolutePath).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        internal static string PathOf(string url)
        {
            return Path.Combine(new[] { Root, new Uri(url).Host.ToLowerInvariant() }.Concat(Segments(url)).ToArray());
        }

        /// <summary>How many of the URL's segments lead to its site folder, or -1 outside any site.</summary>
        internal static int SiteDepth(string url)
        {
            string[] segments = Segments(url);
            string host_folder = Path.Combine(Root, new Uri(url).Host.ToLowerInvariant());
            for (int n = segments.Length; n >= 0; n--)
            {
                if (File.Exists(Path.Combine(Path.Combine(new[] { host_folder }.Concat(segments.Take(n)).ToArray()), SITE_FILE)))
                    return n;
            }
            return -1;
        }

        /// <summary>The URL built from the first count segments of url, ending in "/".</summary>
        internal static string UrlOf(string url, int count)
        {
            Uri uri = new Uri(url);
            string path = string.Join("", Segments(url).Take(count).Select(s => Uri.EscapeDataString(s) + "/"));
            return uri.GetLeftPart(UriPartial.Authority) + "/" + path;
        }

        internal static string SiteUrl(string url)
        {
            int depth = SiteDepth(url);
            if (depth < 0)
                throw new DirectoryNotFoundException($"No site holds '{url}'");
            return UrlOf(url, depth);
        }

        /// <summary>The site's data file.</summary>
        internal static XElement SiteData(string url)
        {
            return XDocument.Load(Path.Combine(PathOf(SiteUrl(url)), SITE_FILE)).Root;
        }

        internal static Guid GuidOf(XElement element, string attribute)
        {
            string value = (string)element.Attribute(attribute);
            return value == null ? Guid.Empty : new Guid(value);
        }
    }
}
