/*
 * Tests the output handler, which saves a local document into a SharePoint folder, and the import
 * handler, which downloads one from it. Output and Import build their parameters from the handler
 * defaults with some values replaced. EditParameter sends a parameter edit to the import or the
 * output handler according to a flag. Where a dialog appears, the Ui steps are queued before the
 * blocking call, and results are read back from the copied demo site through Title, Record, PathOf
 * and Recent.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PriraTor.Interfaces;
using Xunit;

namespace SharePoint.Tests
{
    public class OutputImportTests
    {
        /// <summary>
        /// Unescaped URL of a document already present in the demo site. It is the previous
        /// document in the versioning test and the expected recent document after an import.
        /// </summary>
        const string INVOICE_URL = "http://demo/Shared Documents/Invoices/invoice-1001.txt";

        /// <summary>
        /// previous is the reference of an earlier document; the tests pass "" for a brand-new one.
        /// </summary>
        static int Output(TestHost host, string document, string previous, params (string id, string value)[] values)
        {
            UserConfigurableParameter[] parameters = TestHost.Parameters(host.Connection.OutputHandler.OutputParameters, values);
            return host.Connection.OutputHandler.OutputDocument(document, ref parameters, previous);
        }

        /// <summary>
        /// Reads the Title field from the XML record kept beside a saved document. Single throws
        /// unless the record has exactly one Title field.
        /// </summary>
        static string Title(TestHost host, string relative) =>
            host.Record(relative).Elements("field").Single(f => (string)f.Attribute("name") == "Title").Value;

        [Fact]
        public void OutputSavesNewDocumentsInTheConfiguredFolder()
        {
            using (TestHost host = new TestHost())
            {
                (string, string)[] values = { ("Folder", "Shared Documents/Out"), ("Show Profile Form", "No"), ("TitleSource", "Use output filename (no file extension)") };
                Assert.Equal(1, Output(host, host.LocalFile("a.txt"), "", values));
                // 'Use output filename (no file extension)' turns a.txt into the title 'a'.
                Assert.Equal("a", Title(host, "Shared Documents/Out/a.txt"));

                // The folder stays latched, and the title may keep its extension.
                values[0].Item2 = "Shared Documents";
                values[2].Item2 = "Use output filename";
                Assert.Equal(1, Output(host, host.LocalFile("b.txt"), "", values));
                Assert.Equal("b.txt", Title(host, "Shared Documents/Out/b.txt"));
                // Recent gives the escaped URL of the last saved document, which is still under
                // Out despite the changed Folder value.
                Assert.Equal("http://demo/Shared%20Documents/Out/b.txt", host.Recent());
            }
        }

        [Fact]
        public void ProfileDialogChoosesFolderTitleAndReuse()
        {
            using (TestHost host = new TestHost())
            {
                // Three steps in order: the profile form sets the title and opens the folder
                // browser; the browser opens Shared Documents and picks Invoices; then the profile
                // form is acted on again once the browser closes. Ui.Steps allows that last step
                // because it skips only the form it acted on just before.
                Ui.Steps(
                    Ui.On<Form>(f => { f.Find<TextBox>("Title_Box").Text = "Renamed"; f.Press("BrowseFolder_Button"); }),
                    Ui.On<Form>(f =>
                    {
                        f.Choose("SP_ListView", "Shared Documents");
                        f.Find<ListView>("SP_ListView").Raise("OnDoubleClick", System.EventArgs.Empty);
                        f.Choose("SP_ListView", "Invoices");
                        f.Press("OK_Button");
                    }),
                    Ui.On<Form>(f => { f.Find<CheckBox>("ReuseFolder_Checkbox").Checked = true; f.Press("OK_Button"); }));
                string scan = host.LocalFile("scan.txt");
                Assert.Equal(1, Output(host, scan, ""));
                // The typed title becomes the saved file name, keeping the local file's extension.
                Assert.Equal("Renamed", Title(host, "Shared Documents/Invoices/Renamed.txt"));
                // The local scan file is removed after a successful output.
                Assert.False(File.Exists(scan));

                // The reused folder is offered again; clearing reuse forgets it for the next one.
                string offered = null;
                Ui.Steps(Ui.On<Form>(f =>
                {
                    offered = f.Find<TextBox>("Folder_Box").Text;
                    f.Find<CheckBox>("ReuseFolder_Checkbox").Checked = false;
                    f.Press("OK_Button");
                }));
                Assert.Equal(1, Output(host, host.LocalFile("second.txt"), ""));
                Assert.Equal("http://demo/Shared Documents/Invoices", offered);

                Ui.Steps(Ui.On<Form>(f => { offered = f.Find<TextBox>("Folder_Box").Text; f.Press("Cancel_Button"); }));
                Assert.Equal(0, Output(host, host.LocalFile("third.txt"), ""));
                Assert.Equal("", offered);
                // Cancel returns 0, and third.txt is not written into the previously reused
                // folder.
                Assert.False(File.Exists(host.PathOf("Shared Documents/Invoices/third.txt")));
            }
        }

        [Fact]
        public void PreviousDocumentForcesANewVersionWithComments()
        {
            using (TestHost host = new TestHost())
            {
                Ui.Steps(Ui.On<Form>(f => { f.Find<TextBox>("Comments_Box").Text = "Second page added"; f.Press("OK_Button"); }));
                // A non-empty previous reference makes the output replace that document as a new
                // version. The comments dialog appears even with 'Show Profile Form' set to 'No'.
                Assert.Equal(1, Output(host, host.LocalFile("scan.txt", "version two"), INVOICE_URL, ("Show Profile Form", "No")));

                Assert.Equal("version two", File.ReadAllText(host.PathOf("Shared Documents/Invoices/invoice-1001.txt")));
                // The typed comment is stored as the comments attribute of the version element in
                // the record.
                Assert.Equal("Second page added", (string)host.Record("Shared Documents/Invoices/invoice-1001.txt").Element("version").Attribute("comments"));
            }
        }

        static int EditParameter(TestHost host, bool import, string id, ref string value)
        {
            // Uses the chosen handler's own default parameters, with nothing overridden.
            UserConfigurableParameter[] parameters = import ? host.Connection.ImportHandler.ImportParameters : host.Connection.OutputHandler.OutputParameters;
            return import ? host.Connection.ImportHandler.EditCustomParameter(id, ref parameters, ref value)
                : host.Connection.OutputHandler.EditCustomParameter(id, ref parameters, ref value);
        }

        [Fact]
        public void EditFolderParametersChooseAFolder()
        {
            using (TestHost host = new TestHost())
            {
                foreach (bool import in new[] { false, true })
                {
                    Ui.Steps(Ui.On<Form>(f => { f.Choose("SP_ListView", "Shared Documents"); f.Press("OK_Button"); }));
                    string value = "";
                    // Both folder parameters open the same folder picker and write back the
                    // unescaped absolute URL of the chosen library.
                    Assert.Equal(1, EditParameter(host, import, import ? "ImportFolder" : "Folder", ref value));
                    Assert.Equal("http://demo/Shared Documents", value);
                    // With no steps queued, editing TitleSource returns 0.
                    Assert.Equal(0, EditParameter(host, import, "TitleSource", ref value));
                }

                // Once disconnected, both folder edits return 2 and leave the ref value as it was.
                host.Connection.Disconnect(true);
                string unchanged = "kept";
                Assert.Equal(2, EditParameter(host, false, "Folder", ref unchanged));
                Assert.Equal(2, EditParameter(host, true, "ImportFolder", ref unchanged));
                Assert.Equal("kept", unchanged);
            }
        }

        static int Import(TestHost host, ref string path)
        {
            // Imports from the Invoices folder into host.Root/in; path receives the full path of
            // the local file written.
            UserConfigurableParameter[] parameters = TestHost.Parameters(host.Connection.ImportHandler.ImportParameters, ("ImportFolder", "Shared Documents/Invoices"));
            return host.Connection.ImportHandler.ImportDocument(Path.Combine(host.Root, "in"), ref parameters, ref path);
        }

        [Fact]
        public void ImportDownloadsTheChosenDocument()
        {
            using (TestHost host = new TestHost())
            {
                Directory.CreateDirectory(Path.Combine(host.Root, "in"));
                Ui.Steps(Ui.On<Form>(f => { f.Choose("SP_ListView", "invoice-1001.txt"); f.Press("OK_Button"); }));
                string path = "";
                Assert.Equal(1, Import(host, ref path));
                // The download keeps the document's own file name inside the import directory.
                Assert.Equal(Path.Combine(host.Root, "in", "invoice-1001.txt"), path);
                Assert.Equal("Invoice 1001 from Acme\n", File.ReadAllText(path));
                // After a successful import, Recent reports the unescaped site URL of the
                // downloaded document.
                Assert.Equal(INVOICE_URL, host.Recent());
            }
        }

        [Fact]
        public void CancelledOrFailedImportChangesNothing()
        {
            using (TestHost host = new TestHost())
            {
                // Seeding the previous reference lets the test check that a cancelled or failed
                // import leaves the recent document untouched.
                host.Connection.PreviousDocumentReference = "earlier";
                string path = "unchanged";
                Ui.Steps(Ui.On<Form>(f => f.Press("Cancel_Button")));
                Assert.Equal(0, Import(host, ref path));

                Ui.Steps(Ui.On<Form>(f =>
                {
                    f.Choose("SP_ListView", "invoice-1001.txt");
                    // The file is deleted after it is listed but before OK is pressed, so the
                    // download itself fails. The import then returns 0, as a cancel does, and path
                    // stays unchanged.
                    File.Delete(host.PathOf("Shared Documents/Invoices/invoice-1001.txt"));
                    f.Press("OK_Button");
                }));
                Assert.Equal(0, Import(host, ref path));
                Assert.Equal("unchanged", path);
                Assert.Equal("earlier", host.Recent());
            }
        }
    }
}
