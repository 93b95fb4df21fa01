/*
 * Tests the upload handler in two parts. The first covers saving a local file with index fields
 * into a folder of the demo site, the checks that refuse an upload, naming conflicts, document
 * sets, replacement, permissions and workflows. The second covers the field set-up and browse
 * calls a host uses to configure those fields. Uploads go through TestHost.Upload, which builds
 * parameters from UploadParameters with overrides and passes the fields by ref. Results are read
 * from the copied site files and the XML records beside them. Browse wraps BrowseStaticFieldValue,
 * and tests that expect a message box queue Ui.Dismiss to close and count it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PriraTor.Interfaces;
using PriraTor.Plugins.SharePoint;
using Xunit;
using static SharePoint.Tests.TestHost;

namespace SharePoint.Tests
{
    public class UploadTests
    {
        const string INVOICE = "Shared Documents/Invoices/invoice-1001.txt";

        [Fact]
        public void UploadCreatesMissingFolderAndRecordsIndexFields()
        {
            using (TestHost host = new TestHost())
            {
                string scan = host.LocalFile("scan.txt");
                // The Folder value names a folder that does not exist yet; with
                // CreateMissingFolders left at its default, the upload creates it. Status holds
                // only spaces.
                Assert.True(host.Upload(scan, new[] { Field("Folder", "Shared Documents/2026"), Field("ContentType", "Invoice"), Field("Title", "March"),
                    Field("InvoiceDate", "2026-03-01", "Date"), Field("Status", "  ") }));

                Assert.True(File.Exists(host.PathOf("Shared Documents/2026/scan.txt")));
                var record = host.Record("Shared Documents/2026/scan.txt");
                Assert.Equal("Invoice", (string)record.Attribute("contentType"));
                // Only Title and InvoiceDate reach the record, in field order: the blank Status is
                // left out, and the Date value is stored as an ISO UTC timestamp at midnight with
                // a 'Z'.
                Assert.Equal(new[] { "Title=March", "InvoiceDate=2026-03-01T00:00:00Z" },
                    record.Elements("field").Select(f => (string)f.Attribute("name") + "=" + f.Value));
                // Recent here is the unescaped URL of the uploaded file.
                Assert.Equal("http://demo/Shared Documents/2026/scan.txt", host.Recent());
            }
        }

        [Fact]
        public void UploadIsRefusedForMissingFolderInvalidNameOrBadDate()
        {
            using (TestHost host = new TestHost())
            {
                // Each refused upload returns false, and the four messages arrive in call order: a
                // missing folder with creation turned off, a file name containing '#', an
                // unparsable Date value, and a folder outside any document library.
                Assert.False(host.Upload(host.LocalFile("scan.txt"), new[] { Field("Folder", "Shared Documents/New") },
                    ("CreateMissingFolders", "CheckBox:Unchecked")));
                Assert.False(host.Upload(host.LocalFile("a#b.txt"), new[] { Field("Folder", "Shared Documents") }));
                Assert.False(host.Upload(host.LocalFile("scan.txt"), new[] { Field("Folder", "Shared Documents"), Field("InvoiceDate", "someday", "Date") }));
                Assert.False(host.Upload(host.LocalFile("scan.txt"), new[] { Field("Folder", "http://demo/NoLibrary") }));

                Assert.Equal(new[] { "SharePoint folder does not exist: 'http://demo/Shared Documents/New'",
                    @"Unable to upload document. The name must not include characters: # % & * : < > ? \ / { | } ~",
                    "Unable to parse date value. Please ensure the date value is correctly formatted.",
                    "Could not find a document library containing folder 'http://demo/NoLibrary'" }, host.UserErrors);
                // None of the refused uploads wrote scan.txt into Shared Documents.
                Assert.False(File.Exists(host.PathOf("Shared Documents/scan.txt")));
            }
        }

        [Fact]
        public void ExistingNameIsAbortedOrVersioned()
        {
            using (TestHost host = new TestHost())
            {
                // The local file has the same name as the seeded invoice, so uploading into
                // Invoices meets a naming conflict.
                string scan = host.LocalFile("invoice-1001.txt", "second scan");
                UploadTargetField[] fields = { Field("Folder", "Shared Documents/Invoices") };
                // With 'Abort Upload' the upload returns false and the seeded content is kept.
                Assert.False(host.Upload(scan, fields, ("NamingConflictAction", "Abort Upload")));
                Assert.Equal("Invoice 1001 from Acme\n", File.ReadAllText(host.PathOf(INVOICE)));

                // With 'New Version' the same upload overwrites that document's content.
                Assert.True(host.Upload(scan, fields, ("NamingConflictAction", "New Version")));
                Assert.Equal("second scan", File.ReadAllText(host.PathOf(INVOICE)));
            }
        }

        [Fact]
        public void DocumentSetIsCreatedWithTheContentType()
        {
            using (TestHost host = new TestHost())
            {
                // DocumentSet names a set created under the Folder, and the file is saved inside
                // it.
                Assert.True(host.Upload(host.LocalFile("scan.txt"), new[] { Field("Folder", "Shared Documents"), Field("DocumentSet", "Batch 7"),
                    Field("ContentType", "Document Set") }));

                Assert.True(File.Exists(host.PathOf("Shared Documents/Batch 7/scan.txt")));
                // The 'Document Set' content type is recorded on the set's own record, read
                // through its folder path.
                Assert.Equal("Document Set", (string)host.Record("Shared Documents/Batch 7").Attribute("contentType"));
            }
        }

        [Fact]
        public void DocumentToReplaceIsOverwrittenUnlessAFolderFollows()
        {
            using (TestHost host = new TestHost())
            {
                string scan = host.LocalFile("replacement.txt", "replaced");
                // DocumentToReplace overwrites that document, whatever the local file is called.
                // Recent then reports the replaced document's URL.
                Assert.True(host.Upload(scan, new[] { Field("Folder", "Shared Documents"), Field("DocumentToReplace", "http://demo/" + INVOICE) }));
                Assert.Equal("replaced", File.ReadAllText(host.PathOf(INVOICE)));
                Assert.Equal("http://demo/" + INVOICE, host.Recent());

                // The later of the two fields decides where the document goes.
                Assert.True(host.Upload(scan, new[] { Field("DocumentToReplace", "http://demo/" + INVOICE), Field("Folder", "Shared Documents") }));
                // Here Folder comes after DocumentToReplace, so the file is saved under its own
                // name in Shared Documents.
                Assert.True(File.Exists(host.PathOf("Shared Documents/replacement.txt")));
            }
        }

        [Fact]
        public void AclFieldsSetPermissionsAndWorkflowsStart()
        {
            using (TestHost host = new TestHost())
            {
                // Document ACL values are built from 'name||roles' pairs. Approvers and Clerks
                // keep their roles, the trailing name with no roles is dropped, and the pair from
                // 'Document ACL 2' follows them. RunWorkflow names are separated by '||' with
                // surrounding spaces.
                Assert.True(host.Upload(host.LocalFile("scan.txt"), new[] { Field("Folder", "Shared Documents"),
                    Field("Document ACL", "Approvers||Read,Contribute||||Clerks||Read||Unpaired"), Field("Document ACL 2", "Alice Archer||Full Control"),
                    Field("RunWorkflow", "Approval || Archive") }));

                var record = host.Record("Shared Documents/scan.txt");
                Assert.Equal(new[] { "Approvers:Read,Contribute", "Clerks:Read", "Alice Archer:Full Control" },
                    record.Elements("permission").Select(p => (string)p.Attribute("name") + ":" + (string)p.Attribute("roles")));
                // Both workflows are recorded on the document, in the order given.
                Assert.Equal(new[] { "Approval", "Archive" }, record.Elements("workflow").Select(w => (string)w.Attribute("name")));
            }
        }

        [Fact]
        public void FieldSetUpListsBuiltinTypesAndVisibleSupportedColumns()
        {
            using (TestHost host = new TestHost())
            {
                IUpload upload = host.Connection.UploadHandler;
                UploadTargetField[] builtin = null, custom = null;
                string[] types = null;
                UserConfigurableParameter[] parameters = upload.UploadParameters;
                upload.GetBuiltinUploadFields(ref builtin);
                upload.GetUploadFieldTypes(ref types);
                // Builtin fields come in this order; the field types must include at least Text,
                // Date and Date & Time.
                Assert.Equal(new[] { "Folder", "DocumentToReplace", "DocumentSet", "ContentType", "Title", "Document ACL", "RunWorkflow" }, builtin.Select(f => f.FieldName));
                Assert.Subset(new HashSet<string>(types), new HashSet<string> { "Text", "Date", "Date & Time" });

                UploadTargetField[] fields = { Field("Folder", "http://demo/Shared Documents"), Field("ContentType", "Invoice") };
                // With a Folder and the Invoice content type, the custom fields are that type's
                // columns, returned as 1.
                Assert.Equal(1, upload.GetCustomUploadFields(ref fields, ref parameters, ref custom));
                // Person, lookup, choice and taxonomy columns are offered as Text; InvoiceDate
                // alone is typed Date.
                Assert.Equal(new[] { "Title:Text", "InvoiceDate:Date", "Customer:Text", "Approver:Text", "Status:Text", "Region:Text" },
                    custom.Select(f => f.FieldName + ":" + f.SelectedType));
                // Status carries its default 'Open' as the field value.
                Assert.Equal("Open", custom[4].Value);
                // Region is flagged as a custom lookup, and every custom field is flagged as user
                // custom.
                Assert.True(custom[5].isCustomLookup && custom.All(f => f.isUserCustom));

                List<Form> messages = new List<Form>();
                Ui.Steps(Ui.Dismiss(messages));
                // custom is reset to null first, so the assertion below shows the failed call
                // never assigned it. An unknown content type shows one message and returns
                // DEFAULT_EDITOR.
                fields[1].Value = "Receipt";
                custom = null;
                Assert.Equal((int)ActionCodes.DEFAULT_EDITOR, upload.GetCustomUploadFields(ref fields, ref parameters, ref custom));
                Assert.Single(messages);
                Assert.Null(custom);
            }
        }

        /// <summary>
        /// Passes UploadParameters unchanged. The fields supply the context that some browses need,
        /// such as Folder and ContentType.
        /// </summary>
        static int Browse(TestHost host, string field_name, ref string value, params UploadTargetField[] fields)
        {
            UserConfigurableParameter[] parameters = host.Connection.UploadHandler.UploadParameters;
            return host.Connection.UploadHandler.BrowseStaticFieldValue(field_name, ref value, ref parameters, ref fields);
        }

        [Fact]
        public void BrowseFolderAndDocumentToReplace()
        {
            using (TestHost host = new TestHost())
            {
                Ui.Steps(Ui.On<Form>(f => { f.Choose("SP_ListView", "Invoices"); f.Press("OK_Button"); }));
                // The starting value is the folder the dialog opens in, so Invoices is listed
                // directly and returned as an escaped URL.
                string value = "Shared Documents";
                Assert.Equal(1, Browse(host, "Folder", ref value));
                Assert.Equal("http://demo/Shared%20Documents/Invoices", value);

                Ui.Steps(Ui.On<Form>(f =>
                {
                    f.Choose("SP_ListView", "Invoices");
                    // Double-clicking a folder opens it, so its documents can be listed and
                    // picked.
                    f.Find<ListView>("SP_ListView").Raise("OnDoubleClick", System.EventArgs.Empty);
                    f.Choose("SP_ListView", "invoice-1001.txt");
                    f.Press("OK_Button");
                }));
                Assert.Equal(1, Browse(host, "DocumentToReplace", ref value));
                Assert.Equal("http://demo/Shared%20Documents/Invoices/invoice-1001.txt", value);
            }
        }

        [Fact]
        public void BrowseContentTypeNeedsAFolder()
        {
            using (TestHost host = new TestHost())
            {
                List<Form> messages = new List<Form>();
                Ui.Steps(Ui.Dismiss(messages));
                string value = "";
                // Without a Folder field, browsing ContentType shows one message and returns
                // DEFAULT_EDITOR.
                Assert.Equal((int)ActionCodes.DEFAULT_EDITOR, Browse(host, "ContentType", ref value));
                Assert.Single(messages);

                // With a Folder given, the content types of its library are listed, and the chosen
                // name comes back as plain text.
                Ui.Steps(Ui.On<Form>(f => { f.Choose("ContentTypes_Box", "Invoice"); f.Press("OK_Button"); }));
                Assert.Equal(1, Browse(host, "ContentType", ref value, Field("Folder", "Shared Documents")));
                Assert.Equal("Invoice", value);
            }
        }

        [Fact]
        public void BrowseRunWorkflowJoinsSeveralPicks()
        {
            using (TestHost host = new TestHost())
            {
                Ui.Steps(Ui.On<Form>(f => { f.Choose("Items_Box", "Approval"); f.Choose("Items_Box", "Archive"); f.Press("OK_Button"); }));
                string value = "";
                Assert.Equal(1, Browse(host, "RunWorkflow", ref value, Field("Folder", "Shared Documents")));
                // Several picked workflows are joined with ' || ', the same form RunWorkflow
                // accepts on upload.
                Assert.Equal("Approval || Archive", value);
            }
        }

        [Fact]
        public void BrowseTaxonomyColumnPicksTermsFromTreeAndSearch()
        {
            using (TestHost host = new TestHost())
            {
                // The term store fails to give the children of Americas: the node stays closed and
                // keeps its unloaded child, so a later expand asks again.
                File.WriteAllText(host.PathOf("site.xml"), File.ReadAllText(host.PathOf("site.xml")).Replace("b1000000-0000-4000-8000-000000000005", "unreadable"));
                Ui.Steps(Ui.On<Form>(f =>
                {
                    TreeView tree = f.Find<TreeView>("TermSet_TreeView");
                    TreeNode americas = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Americas");
                    americas.Expand();
                    Assert.False(americas.IsExpanded);
                    Assert.Null(americas.Nodes.Cast<TreeNode>().Single().Tag);
                    // The cursor is back to the default after the failed expand.
                    Assert.Equal(Cursors.Default, f.Cursor);
                    TreeNode europe = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Europe");
                    europe.Expand();
                    // Double-clicking Europe's first child picks France. Pressing Enter in the
                    // search box then searches for 'ger', and double-clicking the first top node
                    // afterwards picks Germany as well.
                    tree.Raise("OnNodeMouseDoubleClick", new TreeNodeMouseClickEventArgs(europe.Nodes[0], MouseButtons.Left, 2, 0, 0));
                    TextBox search = f.Find<TextBox>("SearchFor_TextBox");
                    search.Text = "ger";
                    search.Raise("OnKeyPress", new KeyPressEventArgs('\r'));
                    tree.Raise("OnNodeMouseDoubleClick", new TreeNodeMouseClickEventArgs(tree.Nodes[0], MouseButtons.Left, 2, 0, 0));
                    f.Press("OK_Button");
                }));
                string value = "";
                Assert.Equal(1, Browse(host, "Region", ref value, Field("Folder", "Shared Documents"), Field("ContentType", "Invoice")));
                // Picks are joined with ';', and each is written as 'label|term id'.
                Assert.Equal("France|b1000000-0000-4000-8000-000000000002;Germany|b1000000-0000-4000-8000-000000000003", value);

                // A column is only found through a static content type.
                List<Form> shown = new List<Form>();
                Ui.Steps(Ui.Dismiss(shown));
                Assert.Equal((int)ActionCodes.DEFAULT_EDITOR, Browse(host, "Region", ref value, Field("Folder", "Shared Documents")));
                // Without a ContentType field the Region column is not found: one message is shown
                // and DEFAULT_EDITOR is returned.
                Assert.Single(shown);
            }
        }
    }
}
