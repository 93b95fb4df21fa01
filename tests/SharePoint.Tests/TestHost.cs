using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using PriraTor.Interfaces;
using PriraTor.Plugins.SharePoint;
using PriraTor.PluginUtils.Logging;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SharePoint.Tests
{
    /// <summary>
    /// Does the capture host's part: a fresh copy of the demo sites, Initialise and Connect.
    /// </summary>
    public sealed class TestHost : ISystemSettings, ILogging, IDisposable
    {
        public readonly List<string> UserErrors = new List<string>();
        public readonly string Root = Path.Combine(Path.GetTempPath(), "sp-tests-" + Guid.NewGuid().ToString("N"));
        public readonly Connection Connection = new Connection();
        public bool Connected;

        public TestHost(string site = "demo", string connector = "Standard", string authentication = "Default", string user = "", string password = "")
        {
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sites"), "*", SearchOption.AllDirectories))
            {
                string target = Root + file.Substring(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sites").Length);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            Environment.SetEnvironmentVariable("SHAREPOINT_STANDIN_ROOT", Root);

            ISystemSettings settings = this;
            ILogging log = this;
            Connection.Initialise(ref settings, ref log);
            UserConfigurableParameter[] parameters = Parameters(Connection.ConnectionParameters,
                ("Site", site), ("Connector", connector), ("AuthenticationMethod", authentication), ("Username", user), ("Password", password));
            Connected = Connection.Connect(ref parameters);
        }

        public string Site => Connection.SharePointURL;
        public string PathOf(string relative) => Path.Combine(Root, "demo", relative);

        public string Recent()
        {
            string value = "";
            Connection.RecentDocumentProperty(1, ref value);
            return value;
        }

        /// <summary>The handler's parameters with some values replaced, as the host hands them in.</summary>
        public static UserConfigurableParameter[] Parameters(UserConfigurableParameter[] defaults, params (string id, string value)[] values)
        {
            return defaults.Select(p => new UserConfigurableParameter
            {
                ID = p.ID, Value = values.Where(v => v.id == p.ID).Select(v => v.value).DefaultIfEmpty(p.Value).First()
            }).ToArray();
        }

        public string LocalFile(string name, string text = "scanned")
        {
            string folder = Path.Combine(Root, "local");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, name), text);
            return Path.Combine(folder, name);
        }

        public static UploadTargetField Field(string name, string value, string type = "Text") =>
            new UploadTargetField { FieldName = name, Value = value, SelectedType = type };

        public bool Upload(string document, UploadTargetField[] fields, params (string id, string value)[] values)
        {
            UserConfigurableParameter[] parameters = Parameters(Connection.UploadHandler.UploadParameters, values);
            IStatusProvider status = null;
            return Connection.UploadHandler.UploadDocument(document, "", ref fields, ref parameters, ref status);
        }

        /// <summary>The record the SharePoint stand-in keeps beside a document of the demo site.</summary>
        public XElement Record(string relative) =>
            XDocument.Load(Path.Combine(Path.GetDirectoryName(PathOf(relative)), "." + Path.GetFileName(relative) + ".xml")).Root;

        public string GetSetting(string name) => name == "Server" ? "demo" : null;
        public void Log(LogLevel level, string message) { }
        public void ShowUserError(string message) { UserErrors.Add(message); }

        public void Dispose()
        {
            ((IDisposable)Connection).Dispose();
            Exception error = Ui.Error;
            Ui.Error = null;
            if (error != null) throw new Exception("A dialog step failed", error);
            Directory.Delete(Root, true);
        }
    }

    /// <summary>
    /// Drives modal dialogs: each step waits for an open form of its type, then acts on it.
    /// </summary>
    public static class Ui
    {
        public static Exception Error;

        public static void Steps(params (Type form, Action<Form> act)[] steps)
        {
            Queue<(Type form, Action<Form> act)> pending = new Queue<(Type, Action<Form>)>(steps);
            Form last = null;
            new System.Threading.Thread(() =>
            {
                while (pending.Count > 0)
                {
                    System.Threading.Thread.Sleep(100);
                    // Each step acts on the topmost dialog, once the previous step's dialog is left.
                    Form form = null;
                    try { form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible); } catch (InvalidOperationException) { }
                    if (form == null || form == last || !pending.Peek().form.IsInstanceOfType(form)) continue;
                    last = form;
                    Action<Form> act = pending.Dequeue().act;
                    form.Invoke(new Action(() =>
                    {
                        try
                        {
                            act(form);
                        }
                        catch (Exception ex)
                        {
                            // A failed step closes the dialogs, so the call returns and the test fails.
                            Error = ex;
                            pending.Clear();
                            foreach (Form open in Application.OpenForms.Cast<Form>().Reverse().ToArray()) open.Close();
                        }
                    }));
                }
            }) { IsBackground = true }.Start();
        }

        public static (Type, Action<Form>) On<T>(Action<T> act) where T : Form => (typeof(T), f => act((T)f));

        public static T Find<T>(this Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        /// <summary>Clicks a button once the step is over, so a dialog it opens gets steps of its own.</summary>
        public static void Press(this Form form, string name) => form.BeginInvoke(new Action(form.Find<Button>(name).PerformClick));

        /// <summary>Selects the item with that text in a list view or list box.</summary>
        public static void Choose(this Form form, string name, string text)
        {
            Control list = form.Controls.Find(name, true).Single();
            if (list is ListView view)
                view.Items.Cast<ListViewItem>().Single(i => i.Text == text).Selected = true;
            else
                ((ListBox)list).SelectedItems.Add(((ListBox)list).Items.Cast<object>().Single(i => ((ListBox)list).GetItemText(i) == text));
        }

        /// <summary>Raises a control's event as the user's action would, through its On... method.</summary>
        public static void Raise(this Control control, string on_method, EventArgs e) =>
            control.GetType().GetMethod(on_method, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(control, new object[] { e });

        /// <summary>Closes a message box, or any other form, and counts it.</summary>
        public static (Type, Action<Form>) Dismiss(List<Form> shown) => (typeof(Form), f => { shown.Add(f); f.Close(); });
    }
}
