// Stand-in for the SharePoint term store client: the term sets come from the <termStore> of the
// local site's site.xml (see stubs/LocalSite/SiteFolder.cs). A hidden taxonomy value is
// "Label|term id" for each term, joined by ";".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using PriraTor.PluginUtils.Common;
using SharePoint.Interfaces;
using SharePoint.LocalSite;

namespace SharePoint.Taxonomy
{
    public class TermInfo
    {
        public string Name { get; set; }
        public Guid TermId { get; set; }
        public Guid TermSetId { get; set; }

        /// <summary>Lists show a term by its name.</summary>
        public override string ToString() => Name;
    }

    public class TaxonomyClient : IDisposable
    {
        private readonly PluginLogger _logger;
        private XElement _site;

        public TaxonomyClient(PluginSettings settings, PluginLogger logger)
        {
            _logger = logger;
        }

        public void Initialise(ConnectionOptions options, string site_url)
        {
            _site = SiteFolder.SiteData(site_url);
            _logger.LogInfoDetail("Term store client for " + site_url);
        }

        public TermInfo[] GetChildTermsInTermSet(Guid term_store_id, Guid term_set_id)
        {
            return TermsOf(TermSet(term_store_id, term_set_id), term_set_id);
        }

        public TermInfo[] GetChildTermsInTerm(Guid term_store_id, Guid term_set_id, Guid term_id)
        {
            XElement term = TermSet(term_store_id, term_set_id).Descendants("term").FirstOrDefault(t => SiteFolder.GuidOf(t, "id") == term_id);
            return term == null ? null : TermsOf(term, term_set_id);
        }

        /// <summary>Every term of the set whose label starts with the text, ignoring case.</summary>
        public TermInfo[] SearchForTermsByLabel(Guid term_store_id, Guid term_set_id, string label)
        {
            return TermSet(term_store_id, term_set_id).Descendants("term")
                .Where(t => ((string)t.Attribute("name")).StartsWith(label, StringComparison.CurrentCultureIgnoreCase))
                .Select(t => TermFrom(t, term_set_id)).ToArray();
        }

        public static TermInfo[] HiddenFieldValueToTermInfoArray(string hidden_value, Guid term_set_id)
        {
            List<TermInfo> terms = new List<TermInfo>();
            foreach (string part in (hidden_value ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int bar = part.LastIndexOf('|');
                Guid id;
                if (bar > 0 && Guid.TryParse(part.Substring(bar + 1), out id))
                    terms.Add(new TermInfo { Name = part.Substring(0, bar), TermId = id, TermSetId = term_set_id });
            }
            return terms.ToArray();
        }

        public static string TermInfoArrayToUserFieldValue(TermInfo[] terms)
        {
            return string.Join("; ", terms.Select(t => t.Name));
        }

        public static string TermInfoArrayToHiddenFieldValue(TermInfo[] terms)
        {
            return string.Join(";", terms.Select(t => t.Name + "|" + t.TermId));
        }

        public void Dispose()
        {
            _site = null;
        }

        private XElement TermSet(Guid term_store_id, Guid term_set_id)
        {
            XElement term_set = _site.Elements("termStore").Where(s => SiteFolder.GuidOf(s, "id") == term_store_id)
                .Elements("termSet").FirstOrDefault(s => SiteFolder.GuidOf(s, "id") == term_set_id);
            if (term_set == null)
                throw new KeyNotFoundException($"Term set {term_set_id} is not in term store {term_store_id}");
            return term_set;
        }

        private static TermInfo[] TermsOf(XElement parent, Guid term_set_id)
        {
            return parent.Elements("term").Select(t => TermFrom(t, term_set_id)).ToArray();
        }

        private static TermInfo TermFrom(XElement term, Guid term_set_id)
        {
            return new TermInfo { Name = (string)term.Attribute("name"), TermId = SiteFolder.GuidOf(term, "id"), TermSetId = term_set_id };
        }
    }
}
