// Stand-in for the capture host's plug-in SDK: the interfaces a plug-in implements and the
// parameter and field types the host passes to it. Only the members the plug-in uses are here.
using PriraTor.PluginUtils.Logging;

namespace PriraTor.Interfaces
{
    public enum ParameterType { STRING, PASSWORD, SELECTION, LOOKUP, STRING_LOOKUP, SHARE_POINT_URL, LOOKUP_COLUMN, paramTypePath }

    /// <summary>Return codes of the browse and edit calls.</summary>
    public enum ActionCodes { CANCEL = 0, SUCCESS = 1, DEFAULT_EDITOR = 3 }

    /// <summary>A setting of a plug-in that the user edits in the host.</summary>
    public class UserConfigurableParameter
    {
        public string ID = "";
        public string Name = "";
        public ParameterType Type;
        public string Value = "";
        public string Tooltip = "";
        public bool Advanced;
        public string[] LookupValues = new string[0];
    }

    /// <summary>An index field that the host releases with a document.</summary>
    public class UploadTargetField
    {
        public string FieldName = "";
        public string Value = "";
        public bool HasValue;
        public string[] Types = new string[0];
        public string SelectedType = "";
        public bool isIgnored;
        public bool Required;
        public int MaxLength;
        public int DisplayLength;
        public bool StaticValue;
        public bool isCustomLookup;
        public bool isUserCustom;
    }

    /// <summary>Builds parameters and fields and appends them to the arrays the host reads.</summary>
    public class Helper
    {
        public UserConfigurableParameter CreateParameter(string id, string name, ParameterType type, string value, string tooltip, bool advanced)
        {
            return new UserConfigurableParameter { ID = id, Name = name, Type = type, Value = value, Tooltip = tooltip, Advanced = advanced };
        }

        public UserConfigurableParameter CreateLookupParameter(string id, string name, ParameterType type, string value, string tooltip, ref string[] lookup_values, bool advanced)
        {
            UserConfigurableParameter p = CreateParameter(id, name, type, value, tooltip, advanced);
            p.LookupValues = lookup_values;
            return p;
        }

        public void AddParameter(ref UserConfigurableParameter[] parameters, ref UserConfigurableParameter parameter)
        {
            PriraTor.PluginUtils.Common.ArrayUtil.Append(ref parameters, parameter);
        }

        public UploadTargetField CreateField(string name, string value, bool has_value, ref string[] types, string selected_type,
            bool is_ignored, bool required, int max_length, int display_length, bool static_value)
        {
            return new UploadTargetField
            {
                FieldName = name, Value = value, HasValue = has_value, Types = types, SelectedType = selected_type,
                isIgnored = is_ignored, Required = required, MaxLength = max_length, DisplayLength = display_length, StaticValue = static_value
            };
        }

        public void AddField(ref UploadTargetField[] fields, ref UploadTargetField field)
        {
            PriraTor.PluginUtils.Common.ArrayUtil.Append(ref fields, field);
        }
    }

    /// <summary>The host's settings, read when placeholders are replaced.</summary>
    public interface ISystemSettings
    {
        /// <summary>The value of a named setting, or null when the host has none.</summary>
        string GetSetting(string name);
    }

    /// <summary>The host's log.</summary>
    public interface ILogging
    {
        void Log(LogLevel level, string message);
        void ShowUserError(string message);
    }

    /// <summary>Handed in by the host while a batch is released.</summary>
    public interface IStatusProvider
    {
    }

    public interface IConnection
    {
        bool Initialise(ref ISystemSettings system_settings, ref ILogging plugin_log);
        bool Connect(ref UserConfigurableParameter[] connection_parameters);
        void Disconnect(bool full_disconnect);
        int EditCustomParameter(string parameter_id, ref UserConfigurableParameter[] field_parameters, ref string value_out);
        int RecentDocumentProperty(int property_id, ref string value_out);
        UserConfigurableParameter[] ConnectionParameters { get; }
        IUpload UploadHandler { get; }
        IImport ImportHandler { get; }
        IKFI KFIHandler { get; }
        IOutput OutputHandler { get; }
    }

    public interface IUpload
    {
        IConnection Connection { get; set; }
        bool AllowArbitraryFieldNameEntry(ref UserConfigurableParameter[] upload_parameters);
        int BrowseStaticFieldValue(string field_name, ref string field_value, ref UserConfigurableParameter[] upload_parameters, ref UploadTargetField[] upload_fields);
        int EditCustomParameter(string parameter_id, ref UserConfigurableParameter[] upload_parameters, ref string value_out);
        bool UploadDocument(string document_path, string index_file_path, ref UploadTargetField[] upload_fields, ref UserConfigurableParameter[] upload_parameters, ref IStatusProvider status_provider);
        int GetBuiltinUploadFields(ref UploadTargetField[] upload_fields);
        int GetCustomUploadFields(ref UploadTargetField[] upload_fields, ref UserConfigurableParameter[] upload_parameters, ref UploadTargetField[] custom_fields);
        int GetUploadFieldTypes(ref string[] upload_types);
        UserConfigurableParameter[] UploadParameters { get; }
    }

    public interface IImport
    {
        int EditCustomParameter(string parameter_id, ref UserConfigurableParameter[] import_parameters, ref string value_out);
        int ImportDocument(string import_folder, ref UserConfigurableParameter[] import_parameters, ref string returned_document_path);
        UserConfigurableParameter[] ImportParameters { get; }
    }

    public interface IKFI
    {
        int BrowseField(ref UserConfigurableParameter[] kfi_parameters, ref string[] values_out, ref string[] hidden_values_out);
        int EditCustomParameter(string parameter_id, ref UserConfigurableParameter[] kfi_parameters, ref string value_out);
        int FieldReturnsHiddenData(ref UserConfigurableParameter[] field_parameters);
        int FieldUsesOwnDialog(ref UserConfigurableParameter[] field_parameters);
        UserConfigurableParameter[] FieldBrowseParameters { get; }
    }

    public interface IOutput
    {
        UserConfigurableParameter[] OutputParameters { get; }
        int EditCustomParameter(string parameter_id, ref UserConfigurableParameter[] field_parameters, ref string value_out);
        int OutputDocument(string document_path, ref UserConfigurableParameter[] output_parameters, string previous_document_reference);
    }
}
