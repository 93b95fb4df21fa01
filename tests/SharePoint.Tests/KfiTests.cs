/*
 * Tests the connection's KFI handler, which lets a user pick a field value in SharePoint dialogs
 * and edit the custom parameters behind those picks. The dialogs cover folders, search results,
 * lookup, choice, person and taxonomy columns, and workflow templates. Each test queues dialog
 * steps with Ui.Steps, which run on a background thread, and then makes the blocking handler call
 * that shows the modal dialog those steps act on. The steps must therefore be queued before the
 * call. The helpers copy the handler's FieldBrowseParameters with some values replaced. The tests
 * check the code that comes back (1 after a pick, 0 after cancel, -1 for a malformed lookup, 2
 * once disconnected) and the visible and hidden values written back through the ref arrays.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PriraTor.Interfaces;
using Xunit;

namespace SharePoint.Tests
{
    public class KfiTests
    {
        /// <summary>
        /// Packed lookup reference: parts joined by ':::', among them the column name Customer and
        /// the content type name Invoice. The edit test expects that choosing the Customer column
        /// of the Invoice content type produces exactly this string, and other tests pass it
        /// unchanged as the 'lookup' parameter.
        /// </summary>
        const string CUSTOMER = "http://demo/Shared%20Documents:::http://demo/:::Customer:::8b2d7c91-1e4f-4a6b-8c3d-5e6f7a8b9c0d:::Invoice:::0x010100A1";

        /// <summary>
        /// Builds the browse parameters from the handler's defaults, with the given ids overridden,
        /// and calls BrowseField. values starts as one empty entry and receives the shown result.
        /// hidden is passed by ref so a test can feed the hidden value of one browse into the next
        /// one, which is how the lookup tests get a preselection.
        /// </summary>
        static int Browse(TestHost host, out string[] values, ref string[] hidden, params (string id, string value)[] parameters)
        {
            UserConfigurableParameter[] kfi_parameters = TestHost.Parameters(host.Connection.KFIHandler.FieldBrowseParameters, parameters);
            values = new[] { "" };
            return host.Connection.KFIHandler.BrowseField(ref kfi_parameters, ref values, ref hidden);
        }

        /// <summary>
        /// Overload for tests that ignore hidden data: hidden starts as one empty entry, and
        /// whatever BrowseField writes there is dropped.
        /// </summary>
        static int Browse(TestHost host, out string[] values, params (string id, string value)[] parameters)
        {
            string[] hidden = { "" };
            return Browse(host, out values, ref hidden, parameters);
        }

        /// <summary>
        /// Calls EditCustomParameter for one parameter id, with parameters built as for browsing.
        /// value is both the starting value and the result written back on success.
        /// </summary>
        static int Edit(TestHost host, string id, ref string value, params (string id, string value)[] parameters)
        {
            UserConfigurableParameter[] kfi_parameters = TestHost.Parameters(host.Connection.KFIHandler.FieldBrowseParameters, parameters);
            return host.Connection.KFIHandler.EditCustomParameter(id, ref kfi_parameters, ref value);
        }

        [Fact]
        public void FolderBrowseOpensBelowTheRootFolder()
        {
            using (TestHost host = new TestHost())
            {
                // Documents are not listed when a folder is chosen.
                System.IO.File.WriteAllText(host.PathOf("Shared Documents/scan.pdf"), "scanned");
                // Filled inside the dialog step, because the list view exists only while the modal
                // folder dialog is open.
                string[] listed = null;
                Ui.Steps(Ui.On<Form>(f =>
                {
                    listed = f.Find<ListView>("SP_ListView").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                    f.Choose("SP_ListView", "Invoices"); f.Press("OK_Button");
                }));
                Assert.Equal(1, Browse(host, out string[] values, ("browse", "Folder"), ("RootFolder", "Shared Documents")));
                Assert.Equal(new[] { "Invoices" }, listed);
                Assert.Equal(new[] { "http://demo/Shared%20Documents/Invoices" }, values);

                List<string> opened = new List<string>();
                foreach (string root in new[] { "", "HTTP://DEMO/Archive" })
                {
                    Ui.Steps(Ui.On<Form>(f => { opened.Add(f.Find<TextBox>("Location_TextBox").Text); f.Press("Cancel_Button"); }));
                    // Cancel returns 0 for both roots, so only the location shown in the dialog
                    // differs between them.
                    Assert.Equal(0, Browse(host, out values, ("browse", "Folder"), ("RootFolder", root)));
                }
                Assert.Equal(new[] { "http://demo/", "http://demo/Archive" }, opened);
            }
        }

        [Fact]
        public void SearchFindsAFolderAndReopensWithTheLastCriteria()
        {
            using (TestHost host = new TestHost())
            {
                Ui.Steps(Ui.On<Form>(f =>
                {
                    // Search text in capitals still finds the Invoices folder among the results.
                    f.Find<TextBox>("SearchText_TextBox").Text = "VOICE";
                    f.Find<Button>("Search_Button").PerformClick();
                    f.Choose("Results_ListView", "Invoices");
                    f.Press("OK_Button");
                }));
                Assert.Equal(1, Browse(host, out string[] values, ("browse", "Search")));
                Assert.Equal(new[] { "http://demo/Shared%20Documents/Invoices" }, values);

                // Read from the second dialog before cancelling: it shows the previous search
                // text, so the handler keeps the last criteria between BrowseField calls on the
                // same connection.
                string text = null;
                Ui.Steps(Ui.On<Form>(f => { text = f.Find<TextBox>("SearchText_TextBox").Text; f.Press("Cancel_Button"); }));
                Assert.Equal(0, Browse(host, out values, ("browse", "Search")));
                Assert.Equal("VOICE", text);
            }
        }

        [Fact]
        public void LookupColumnReturnsPackedValueThatPreselects()
        {
            using (TestHost host = new TestHost())
            {
                // Picking Globex writes its display text to values and the packed 'id;#text' form,
                // '2;#Globex', to hidden.
                Ui.Steps(Ui.On<Form>(f => { f.Choose("Items_Box", "Globex"); f.Press("OK_Button"); }));
                string[] hidden = { "" };
                Assert.Equal(1, Browse(host, out string[] values, ref hidden, ("browse", "Lookup Column"), ("lookup", CUSTOMER)));
                Assert.Equal(new[] { "Globex" }, values);
                Assert.Equal(new[] { "2;#Globex" }, hidden);

                // The hidden value from the first browse is passed back in, so the dialog opens
                // with Globex already selected. Cancel then returns 0.
                string[] preselected = null;
                Ui.Steps(Ui.On<Form>(f => { preselected = f.Find<ListBox>("Items_Box").SelectedItems.Cast<string>().ToArray(); f.Press("Cancel_Button"); }));
                Assert.Equal(0, Browse(host, out values, ref hidden, ("browse", "Lookup Column"), ("lookup", CUSTOMER)));
                Assert.Equal(new[] { "Globex" }, preselected);
            }
        }

        [Fact]
        public void LookupColumnOffersUsersChoicesAndTerms()
        {
            using (TestHost host = new TestHost())
            {
                string[] offered = null;
                // Captures the full item list before picking, to check the order in which the
                // dialog offers its entries.
                Ui.Steps(Ui.On<Form>(f => { offered = f.Find<ListBox>("Items_Box").Items.Cast<string>().ToArray(); f.Choose("Items_Box", "Bob Baker"); f.Press("OK_Button"); }));
                string[] hidden = { "" };
                // Swapping the Customer column name and id for the Approver ones makes the
                // reference point at a person column. The list offers the three users first and
                // then the two groups, and the pick is packed as '8;#Bob Baker'.
                Assert.Equal(1, Browse(host, out string[] values, ref hidden, ("browse", "Lookup Column"), ("lookup", CUSTOMER.Replace("Customer:::8b2d7c91-1e4f-4a6b-8c3d-5e6f7a8b9c0d", "Approver:::c4e5f6a7-b8c9-4d0e-8f1a-2b3c4d5e6f7a"))));
                Assert.Equal(new[] { "Alice Archer", "Bob Baker", "Carol Clark", "Approvers", "Clerks" }, offered);
                Assert.Equal(new[] { "8;#Bob Baker" }, hidden);

                // A choice column opens on its default value.
                Ui.Steps(Ui.On<Form>(f => { offered = f.Find<ListBox>("Items_Box").SelectedItems.Cast<string>().ToArray(); f.Press("OK_Button"); }));
                // hidden is reset to a single empty entry so no earlier pick preselects anything.
                // The only selection then comes from the column's default, and a choice value is
                // returned in hidden as plain text, without an id prefix.
                hidden = new[] { "" };
                Assert.Equal(1, Browse(host, out values, ref hidden, ("browse", "Lookup Column"), ("lookup", "http://demo/Shared%20Documents:::http://demo/:::Status:::d5f6a7b8-c9d0-4e1f-9a2b-3c4d5e6f7a8b")));
                Assert.Equal(new[] { "Open" }, offered);
                Assert.Equal(new[] { "Open" }, hidden);

                Ui.Steps(Ui.On<Form>(f =>
                {
                    TreeView tree = f.Find<TreeView>("TermSet_TreeView");
                    // Raise calls the protected OnNodeMouseDoubleClick as a real double click
                    // would. This is the gesture that picks a term in the tree.
                    tree.Raise("OnNodeMouseDoubleClick", new TreeNodeMouseClickEventArgs(tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Europe"), MouseButtons.Left, 2, 0, 0));
                    f.Press("OK_Button");
                }));
                hidden = new[] { "" };
                Assert.Equal(1, Browse(host, out values, ref hidden, ("browse", "Lookup Column"), ("lookup", "http://demo/Shared%20Documents:::http://demo/:::Region:::e6a7b8c9-d0e1-4f2a-8b3c-4d5e6f7a8b9c")));
                // A taxonomy pick is returned in hidden as 'label|term id'.
                Assert.Equal("Europe|b1000000-0000-4000-8000-000000000001", hidden[0]);
            }
        }

        [Fact]
        public void LookupColumnErrorsReturnMinusOne()
        {
            using (TestHost host = new TestHost())
            {
                // Three malformed lookups each return -1: an empty value, one with only two parts,
                // and one whose id is altered. Together they leave three messages in UserErrors
                // through ShowUserError, and no dialog opens, since no steps are queued.
                Assert.Equal(-1, Browse(host, out string[] values, ("browse", "Lookup Column"), ("lookup", "")));
                Assert.Equal(-1, Browse(host, out values, ("browse", "Lookup Column"), ("lookup", "http://demo/:::Customer")));
                Assert.Equal(-1, Browse(host, out values, ("browse", "Lookup Column"), ("lookup", CUSTOMER.Replace("8b2d7c91", "00000000"))));
                Assert.Equal(3, host.UserErrors.Count);

                // Once disconnected, even the well-formed CUSTOMER reference returns 2.
                host.Connection.Disconnect(true);
                Assert.Equal(2, Browse(host, out values, ("browse", "Lookup Column"), ("lookup", CUSTOMER)));
            }
        }

        [Fact]
        public void PersonBrowseIsLimitedToTheGroup()
        {
            using (TestHost host = new TestHost())
            {
                string[] offered = null;
                Ui.Steps(Ui.On<Form>(f =>
                {
                    offered = f.Find<ListBox>("Items_Box").Items.Cast<string>().ToArray();
                    // Choose adds to the list box's SelectedItems, so two calls select both names.
                    f.Choose("Items_Box", "Alice Archer"); f.Choose("Items_Box", "Carol Clark"); f.Press("OK_Button");
                }));
                string[] hidden = { "" };
                // UserGroup limits the list to the members of Approvers. Several picks are joined
                // with ',' in values, and in hidden each one is packed as 'id;#name' with ';#'
                // after every pick, trailing one included.
                Assert.Equal(1, Browse(host, out string[] values, ref hidden, ("browse", "Person"), ("UserGroup", "Approvers")));
                Assert.Equal(new[] { "Alice Archer", "Carol Clark" }, offered);
                Assert.Equal(new[] { "Alice Archer,Carol Clark" }, values);
                Assert.Equal(new[] { "7;#Alice Archer;#9;#Carol Clark;#" }, hidden);

                // A cancelled browse leaves the field as it was.
                Ui.Steps(Ui.On<Form>(f => { offered = f.Find<ListBox>("Items_Box").Items.Cast<string>().ToArray(); f.Press("Cancel_Button"); }));
                // 'Person or Group' without a UserGroup offers all five users and groups. Cancel
                // returns 0, and the ref hidden array keeps the packed value of the earlier pick.
                Assert.Equal(0, Browse(host, out values, ref hidden, ("browse", "Person or Group")));
                Assert.Equal(5, offered.Length);
                Assert.Equal(new[] { "7;#Alice Archer;#9;#Carol Clark;#" }, hidden);
            }
        }

        [Fact]
        public void WorkflowTemplatesOfTheRootFolderLibrary()
        {
            using (TestHost host = new TestHost())
            {
                string[] offered = null;
                Ui.Steps(Ui.On<Form>(f => { offered = f.Find<ListBox>("Items_Box").Items.Cast<string>().ToArray(); f.Choose("Items_Box", "Archive"); f.Press("OK_Button"); }));
                // RootFolder is here an unescaped absolute URL containing a space. The templates
                // offered are those of the library it points into.
                Assert.Equal(1, Browse(host, out string[] values, ("browse", "Workflow Templates"), ("RootFolder", "http://demo/Shared Documents")));
                Assert.Equal(new[] { "Approval", "Archive" }, offered);
                Assert.Equal(new[] { "Archive" }, values);
            }
        }

        [Fact]
        public void EditLookupChoosesAColumnAndReopensOnIt()
        {
            using (TestHost host = new TestHost())
            {
                Ui.Steps(Ui.On<Form>(f =>
                {
                    // Double-clicking the selected library opens it. After that, the content type
                    // is chosen by its exact text, and the column is chosen by its label with the
                    // type in brackets.
                    f.Choose("SP_ListView", "Shared Documents");
                    f.Find<ListView>("SP_ListView").Raise("OnDoubleClick", System.EventArgs.Empty);
                    ComboBox content_types = f.Find<ComboBox>("ContentType_ComboBox");
                    content_types.SelectedIndex = content_types.FindStringExact("Invoice");
                    f.Choose("Columns_Box", "Customer (Lookup)");
                    f.Press("OK_Button");
                }));
                string value = "";
                Assert.Equal(1, Edit(host, "lookup", ref value, ("browse", "Lookup Column")));
                // Choosing Customer (Lookup) under Invoice yields the full CUSTOMER reference.
                Assert.Equal(CUSTOMER, value);

                // With the previous value passed back in, the dialog reopens with Customer
                // (Lookup) selected in Columns_Box.
                Ui.Steps(Ui.On<Form>(f =>
                {
                    Assert.Equal("Customer (Lookup)", f.Find<ListBox>("Columns_Box").Text);
                    f.Find<ComboBox>("ContentType_ComboBox").SelectedIndex = 0;
                    f.Choose("Columns_Box", "Status (Choice)");
                    f.Press("OK_Button");
                }));
                Assert.Equal(1, Edit(host, "lookup", ref value, ("browse", "Lookup Column"), ("lookup", value)));
                // After switching the content type box to index 0, the result carries only four
                // parts, with no content type name or id.
                Assert.Equal("http://demo/Shared%20Documents:::http://demo/:::Status:::d5f6a7b8-c9d0-4e1f-9a2b-3c4d5e6f7a8b", value);

                // Editing 'lookup' while browse is 'Folder' shows exactly one form, which Dismiss
                // closes and counts, and the edit returns 0.
                List<Form> shown = new List<Form>();
                Ui.Steps(Ui.Dismiss(shown));
                Assert.Equal(0, Edit(host, "lookup", ref value, ("browse", "Folder")));
                Assert.Single(shown);
            }
        }

        [Fact]
        public void EditRootFolderAndUserGroup()
        {
            using (TestHost host = new TestHost())
            {
                Ui.Steps(Ui.On<Form>(f => { f.Choose("SP_ListView", "Archive"); f.Press("OK_Button"); }));
                string value = "";
                // Editing RootFolder opens the folder picker and writes the chosen folder back as
                // an absolute URL on the site.
                Assert.Equal(1, Edit(host, "RootFolder", ref value));
                Assert.Equal("http://demo/Archive", value);

                Ui.Steps(Ui.On<Form>(f => { f.Choose("Items_Box", "Clerks"); f.Press("OK_Button"); }));
                // Editing UserGroup offers the groups; the chosen name is written back as plain
                // text.
                Assert.Equal(1, Edit(host, "UserGroup", ref value));
                Assert.Equal("Clerks", value);

                host.Connection.Disconnect(true);
                // Once disconnected, editing returns 2 without a dialog.
                Assert.Equal(2, Edit(host, "UserGroup", ref value));
            }
        }

        [Fact]
        public void BrowseOptionsAnswerHiddenDataAndOwnDialog()
        {
            using (TestHost host = new TestHost())
            {
                foreach (string option in new[] { "Folder", "Lookup Column", "Search", "Person", "Person or Group", "Workflow Templates" })
                {
                    UserConfigurableParameter[] parameters = TestHost.Parameters(host.Connection.KFIHandler.FieldBrowseParameters, ("browse", option));
                    // Every browse option reports 1 for using its own dialog. Only the options
                    // beginning 'Lookup' or 'Person' report 1 for returning hidden data, so
                    // Folder, Search and Workflow Templates report 0.
                    Assert.Equal(option.StartsWith("Lookup") || option.StartsWith("Person") ? 1 : 0, host.Connection.KFIHandler.FieldReturnsHiddenData(ref parameters));
                    Assert.Equal(1, host.Connection.KFIHandler.FieldUsesOwnDialog(ref parameters));
                }
            }
        }
    }
}
