// The example host: does the document capture host's part for one call. It loads Connection,
// hands it settings and a console log, connects with the --Name value options, and makes the
// host call that its command names, printing what came back.
using System;
using System.Collections.Generic;
using System.Linq;
using PriraTor.Interfaces;
using PriraTor.Plugins.SharePoint;
using PriraTor.PluginUtils.Logging;

/// <summary>
/// Passed to Connection as both its settings source and its log. Log output goes to standard error,
/// so standard output carries only the results and any user errors.
/// </summary>
class ConsoleHost : ISystemSettings, ILogging
{
    /// <summary>
    /// Filled from --setting name=value arguments. GetSetting returns null for any name not set
    /// here.
    /// </summary>
    public Dictionary<string, string> Settings = new Dictionary<string, string>();

    public string GetSetting(string name) { return Settings.TryGetValue(name, out string value) ? value : null; }
    public void Log(LogLevel level, string message) { Console.Error.WriteLine($"[{level}] {message}"); }
    public void ShowUserError(string message) { Console.WriteLine("User error: " + message); }
}

static class Program
{
    const string USAGE = @"ExampleHost <command> [--Site s] [--Username u] [--Password p] [--Domain d] [--Connector Standard|Advanced]
       [--AuthenticationMethod Default|Claims-based] [--setting name=value] [+Id=Value ...] [Field[:Type]=Value ...] [--hidden v] [--previous url]
commands: connect | upload <file> | fields | browse <field> | output <file>... | import <folder> | kfi | kfi-info
          | edit <connection|upload|output|import|kfi> <parameter id>";

    /// <summary>
    /// Windows Forms dialogs need a single-threaded apartment, so Main runs on one.
    /// </summary>
    [STAThread]
    static int Main(string[] args)
    {
        // Nothing is parsed and no connection is made without a command; exit code 1.
        if (args.Length == 0) { Console.WriteLine(USAGE); return 1; }

        ConsoleHost host = new ConsoleHost();
        Dictionary<string, string> options = new Dictionary<string, string>();
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        List<UploadTargetField> fields = new List<UploadTargetField>();
        List<string> words = new List<string>();
        // Starts at 1 because args[0] is the command. A "--name" consumes the next argument as its
        // value. A "--name" in last place has no value, so it falls through to the later branches
        // and, having no "=", ends up as a plain word.
        for (int i = 1; i < args.Length; i++)
        {
            string arg = args[i];
            if (arg.StartsWith("--") && i + 1 < args.Length)
            {
                string value = args[++i];
                // The name is the text before the first "=" and the value is everything after it,
                // so "a=b=c" sets "a" to "b=c". With no "=", IndexOf gives -1 and both name and
                // value are the whole text.
                if (arg == "--setting") host.Settings[value.Split('=')[0]] = value.Substring(value.IndexOf('=') + 1);
                else options[arg.Substring(2)] = value;
            }
            else if (arg.StartsWith("+") && arg.Contains("="))
                parameters[arg.Substring(1, arg.IndexOf('=') - 1)] = arg.Substring(arg.IndexOf('=') + 1);
            else if (arg.Contains("="))
            {
                // Only reached when the argument does not start with "+". For "Title:Number=5"
                // this gives the field Title, type Number, value 5. Without ":" the type is Text,
                // and any text after a second ":" is ignored.
                string[] name = arg.Substring(0, arg.IndexOf('=')).Split(':');
                fields.Add(new UploadTargetField { FieldName = name[0], SelectedType = name.Length > 1 ? name[1] : "Text", Value = arg.Substring(arg.IndexOf('=') + 1) });
            }
            else words.Add(arg);
        }

        // Initialise must run before Connect. The same host object is passed both as the settings
        // and as the log.
        Connection connection = new Connection();
        ISystemSettings settings = host;
        ILogging log = host;
        connection.Initialise(ref settings, ref log);

        // Option keys have the "--" removed, so "--Site s" sets the connection parameter whose ID
        // is "Site".
        UserConfigurableParameter[] connection_parameters = With(connection.ConnectionParameters, options);
        bool connected = connection.Connect(ref connection_parameters);
        Console.WriteLine($"Connect: {connected} {connection.SharePointURL}");
        // Exit code 2 separates a failed connection from usage errors (1).
        if (!connected) return 2;

        int code = 0;
        string value_out = "";
        // The command is checked only after a successful connect, so an unknown command still
        // connects first and then prints the usage with exit code 1.
        switch (args[0])
        {
            case "connect":
                break;

            case "upload":
            {
                UploadTargetField[] upload_fields = fields.ToArray();
                UserConfigurableParameter[] upload_parameters = With(connection.UploadHandler.UploadParameters, parameters);
                IStatusProvider status = null;
                // words[0] is the file to upload. The status provider is passed as null, and the
                // second argument is an empty string.
                bool uploaded = connection.UploadHandler.UploadDocument(words[0], "", ref upload_fields, ref upload_parameters, ref status);
                Console.WriteLine("UploadDocument: " + uploaded);
                break;
            }

            case "fields":
            {
                UploadTargetField[] builtin = null, custom = null, upload_fields = fields.ToArray();
                string[] types = null;
                // Here and in browse, the handler's default parameters are used as they are, so
                // "+Id=Value" arguments have no effect on these commands.
                UserConfigurableParameter[] upload_parameters = connection.UploadHandler.UploadParameters;
                Console.WriteLine("GetBuiltinUploadFields: " + connection.UploadHandler.GetBuiltinUploadFields(ref builtin));
                Print(builtin);
                Console.WriteLine("GetUploadFieldTypes: " + connection.UploadHandler.GetUploadFieldTypes(ref types) + " " + string.Join(", ", types));
                Console.WriteLine("GetCustomUploadFields: " + connection.UploadHandler.GetCustomUploadFields(ref upload_fields, ref upload_parameters, ref custom));
                Print(custom);
                break;
            }

            case "browse":
            {
                UploadTargetField[] upload_fields = fields.ToArray();
                UserConfigurableParameter[] upload_parameters = connection.UploadHandler.UploadParameters;
                // A Field=Value argument whose name matches the browsed field seeds the value;
                // "browse Title Title=abc" starts from 'abc'.
                value_out = fields.FirstOrDefault(f => f.FieldName == words[0])?.Value ?? "";
                code = connection.UploadHandler.BrowseStaticFieldValue(words[0], ref value_out, ref upload_parameters, ref upload_fields);
                Console.WriteLine($"BrowseStaticFieldValue: {code} '{value_out}'");
                break;
            }

            case "output":
            {
                // The same variable is passed by ref for every file, so whatever one
                // OutputDocument call leaves in it is what the next file receives.
                UserConfigurableParameter[] output_parameters = With(connection.OutputHandler.OutputParameters, parameters);
                foreach (string file in words)
                {
                    // The --previous option is passed through, or an empty string when it is not
                    // given.
                    code = connection.OutputHandler.OutputDocument(file, ref output_parameters, options.ContainsKey("previous") ? options["previous"] : "");
                    Console.WriteLine($"OutputDocument {file}: {code}");
                }
                break;
            }

            case "import":
            {
                UserConfigurableParameter[] import_parameters = With(connection.ImportHandler.ImportParameters, parameters);
                code = connection.ImportHandler.ImportDocument(words[0], ref import_parameters, ref value_out);
                Console.WriteLine($"ImportDocument: {code} '{value_out}'");
                break;
            }

            case "kfi":
            {
                UserConfigurableParameter[] kfi_parameters = With(connection.KFIHandler.FieldBrowseParameters, parameters);
                string[] values = { "" };
                // Each array has exactly one element; hidden starts from the --hidden option, and
                // BrowseField can replace either array through ref.
                string[] hidden = { options.ContainsKey("hidden") ? options["hidden"] : "" };
                code = connection.KFIHandler.BrowseField(ref kfi_parameters, ref values, ref hidden);
                Console.WriteLine($"BrowseField: {code} values_out='{string.Join("|", values)}' hidden_values_out='{string.Join("|", hidden)}'");
                break;
            }

            case "kfi-info":
            {
                UserConfigurableParameter[] kfi_parameters = With(connection.KFIHandler.FieldBrowseParameters, parameters);
                Console.WriteLine("FieldReturnsHiddenData: " + connection.KFIHandler.FieldReturnsHiddenData(ref kfi_parameters));
                Console.WriteLine("FieldUsesOwnDialog: " + connection.KFIHandler.FieldUsesOwnDialog(ref kfi_parameters));
                break;
            }

            case "edit":
            {
                UserConfigurableParameter[] edit_parameters;
                // words[0] picks the handler and words[1] the parameter ID. "connection" and any
                // other word fall to default, which uses the connection parameters filled from
                // "--" options instead of "+" parameters.
                switch (words[0])
                {
                    case "upload":
                        edit_parameters = With(connection.UploadHandler.UploadParameters, parameters);
                        code = connection.UploadHandler.EditCustomParameter(words[1], ref edit_parameters, ref value_out);
                        break;
                    case "output":
                        edit_parameters = With(connection.OutputHandler.OutputParameters, parameters);
                        code = connection.OutputHandler.EditCustomParameter(words[1], ref edit_parameters, ref value_out);
                        break;
                    case "import":
                        edit_parameters = With(connection.ImportHandler.ImportParameters, parameters);
                        code = connection.ImportHandler.EditCustomParameter(words[1], ref edit_parameters, ref value_out);
                        break;
                    case "kfi":
                        edit_parameters = With(connection.KFIHandler.FieldBrowseParameters, parameters);
                        code = connection.KFIHandler.EditCustomParameter(words[1], ref edit_parameters, ref value_out);
                        break;
                    default:
                        edit_parameters = With(connection.ConnectionParameters, options);
                        code = connection.EditCustomParameter(words[1], ref edit_parameters, ref value_out);
                        break;
                }
                Console.WriteLine($"EditCustomParameter: {code} '{value_out}'");
                break;
            }

            default:
                Console.WriteLine(USAGE);
                return 1;
        }

        // Reached after every command that is run, whatever its code. The most recent document
        // property 1 is printed, then the connection is closed, and the exit code is 0.
        string recent = "";
        connection.RecentDocumentProperty(1, ref recent);
        Console.WriteLine($"RecentDocumentProperty 1: '{recent}'");
        connection.Disconnect(true);
        return 0;
    }

    /// <summary>The handler's parameters with the values given on the command line.</summary>
    static UserConfigurableParameter[] With(UserConfigurableParameter[] defaults, Dictionary<string, string> values)
    {
        return defaults.Select(p => new UserConfigurableParameter
        {
            ID = p.ID, Name = p.Name, Type = p.Type, Tooltip = p.Tooltip, Advanced = p.Advanced, LookupValues = p.LookupValues,
            Value = values.ContainsKey(p.ID) ? values[p.ID] : p.Value
        }).ToArray();
    }

    static void Print(UploadTargetField[] fields)
    {
        // A null array prints nothing.
        foreach (UploadTargetField f in fields ?? new UploadTargetField[0])
            Console.WriteLine($"  {f.FieldName} [{f.SelectedType}] required={f.Required} lookup={f.isCustomLookup} default='{f.Value}'");
    }
}
