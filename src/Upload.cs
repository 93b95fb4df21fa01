/*
 * Uploads one document to SharePoint with its metadata, and supports that with field browse
 * dialogs and custom-field discovery. It also declares the built-in upload fields and two user
 * parameters. UploadDocument sorts the incoming fields into routing values: destination, upload
 * method, content type, document set, workflows and permissions. Every other non-blank field
 * becomes metadata. It then resolves the library, checks or creates folders, formats dates and
 * hands everything to the connection's SharePoint object. Every browse and upload path goes
 * through the shared _connection, so a Connection must be assigned before any of them runs.
 */
using PriraTor.Interfaces;
using PriraTor.PluginUtils.Common;
using SharePoint.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace PriraTor.Plugins.SharePoint
{
    /// <summary>
    /// Each constructor builds the field and parameter arrays once with initFields and initParams,
    /// before any connection is known.
    /// </summary>
    class Upload : IUpload
    {
        /// <summary>
        /// Built-in field names. UploadDocument and BrowseStaticFieldValue match them exactly,
        /// except Document ACL, which UploadDocument matches as a name prefix.
        /// </summary>
        const string FIELD_NAME_TITLE = "Title";
        const string FIELD_NAME_FOLDER = "Folder";
        const string FIELD_NAME_DOCUMENT_TO_REPLACE = "DocumentToReplace";
        const string FIELD_NAME_DOCUMENT_SET = "DocumentSet";
        const string FIELD_NAME_CONTENT_TYPE = "ContentType";
        const string FIELD_NAME_DOCUMENT_ACL = "Document ACL";
        const string FIELD_NAME_RUN_WORKFLOW = "RunWorkflow";

        /// <summary>
        /// Parameter id read back by UploadDocument when the destination folder does not exist.
        /// </summary>
        const string PARAM_ID_CREATE_MISSING_FOLDERS = "CreateMissingFolders";

        /// <summary>
        /// Stored values of the checkbox-style lookup parameter. Missing folders are created only
        /// when the parameter value equals CHECKED_VALUE exactly.
        /// </summary>
        const string CHECKED_VALUE = "CheckBox:Checked";
        const string UNCHECKED_VALUE = "CheckBox:Unchecked";
        /// <summary>
        /// Kept as an instance array because CreateLookupParameter takes the options by ref.
        /// </summary>
        string[] CHECKBOX_OPTIONS = { CHECKED_VALUE, UNCHECKED_VALUE };

        /// <summary>
        /// Parameter id and its two allowed values. NamingConflictActionFromName maps these exact
        /// strings to the enum and throws on anything else.
        /// </summary>
        const string NAMING_CONFLICT_ACTION = "NamingConflictAction";
        const string NAMING_CONFLICT_ACTION_NEW_VERSION = "New Version";
        const string NAMING_CONFLICT_ACTION_ABORT_UPLOAD = "Abort Upload";
        string[] NAMING_CONFLICT_ACTIONS = { NAMING_CONFLICT_ACTION_NEW_VERSION, NAMING_CONFLICT_ACTION_ABORT_UPLOAD };

        /// <summary>
        /// Concrete connection. It is null after the parameterless constructor until the Connection
        /// property is set, and every browse and upload method dereferences it.
        /// </summary>
        Connection _connection;
        /// <summary>
        /// Shared helper used by initFields and initParams to create and append fields and
        /// parameters.
        /// </summary>
        Helper _helper = new Helper();
        UserConfigurableParameter[] _uploadParameters;
        /// <summary>
        /// Built once by initFields in a fixed order. GetBuiltinUploadFields returns this array
        /// itself.
        /// </summary>
        UploadTargetField[] _upload_fields;

        public Upload()
        {
            initFields();
            initParams();
        }

        internal Upload(IConnection connection)
        {
            initFields();
            initParams();

            // The cast throws InvalidCastException for any IConnection that is not a Connection.
            // The next line needs it to be non-null.
            _connection = (Connection)connection;
            _connection.Logger.LogInfoDetail("SPUpload initialized");
        }

        /// <summary>
        /// The setter applies the same cast, so only a Connection instance can be assigned.
        /// </summary>
        public IConnection Connection { get => _connection; set => _connection= (Connection)value; }

        /// <summary>
        /// Always permits free field names, and leaves the parameters untouched.
        /// </summary>
        public bool AllowArbitraryFieldNameEntry(ref UserConfigurableParameter[] upload_parameters)
        {
            return true;
        }

        string CompletePartialSharePointFolderUrl(string partial_folder_url)
        {
            if (string.IsNullOrWhiteSpace(partial_folder_url))
            {
                _connection.Logger.LogInfoNormal("Using SharePoint Server URL, partial folder URL is blank");
                return _connection.SharePointURL;
            }
            else if (!Regex.IsMatch(partial_folder_url, @"^https?://", RegexOptions.IgnoreCase))
            {
                _connection.Logger.LogInfoNormal("Completing partial SharePoint folder URL: " + partial_folder_url);
                return SPHelper.UrlJoin(_connection.SharePointURL, partial_folder_url);
            }

            return partial_folder_url;
        }

        /// <summary>
        /// Returns CANCEL while disconnected and SUCCESS with the chosen URL when the dialog is
        /// accepted. Otherwise it returns DEFAULT_EDITOR.
        /// </summary>
        int BrowseFolderField(ref string field_value, ref UploadTargetField[] upload_fields)
        {
            if (!_connection.Connected)
                return (int)ActionCodes.CANCEL;

            // The completed URL is written back through the ref parameter before the dialog opens.
            // A dismissed dialog therefore still leaves the field holding the absolute form.
            field_value = CompletePartialSharePointFolderUrl(field_value);

            using (SPChooseFileDialog dialog = new SPChooseFileDialog(_connection, SPChooseFileDialog.FileOrFolder.FOLDER))
            {
                // Opens the folder tree at the current value, so the user starts from the folder
                // already entered.
                dialog.DisplaySubNodes(field_value);

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    field_value = dialog.ChosenUrl;
                    return (int)ActionCodes.SUCCESS;
                }
            }

            return (int)ActionCodes.DEFAULT_EDITOR;
        }

        /// <summary>
        /// Same return codes as BrowseFolderField, but the dialog selects a file and opens on the
        /// folder that contains the current value.
        /// </summary>
        int BrowseDocumentField(ref string field_value, ref UploadTargetField[] upload_fields)
        {
            if (!_connection.Connected)
                return (int)ActionCodes.CANCEL;

            field_value = CompletePartialSharePointFolderUrl(field_value);

            using (SPChooseFileDialog dialog = new SPChooseFileDialog(_connection, SPChooseFileDialog.FileOrFolder.FILE))
            {
                // The dialog is opened on the parent folder, made by cutting the last URI segment
                // from the absolute URL. For a value ending /Docs/report.pdf, the segment
                // report.pdf (10 characters) is removed, leaving the URL ending /Docs/. A blank
                // field completes to the server URL, whose last segment is the final path part.
                Uri uri = new Uri(field_value);
                string fileurl = uri.AbsoluteUri;

                dialog.DisplaySubNodes(fileurl.Remove(fileurl.Length - uri.Segments.Last().Length));

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    field_value = dialog.ChosenUrl;
                    return (int)ActionCodes.SUCCESS;
                }
            }

            return (int)ActionCodes.DEFAULT_EDITOR;
        }

        /// <summary>
        /// Needs a non-blank Folder value, because the dialog lists the content types available at
        /// that folder.
        /// </summary>
        int BrowseContentTypeField(ref string field_value, ref UploadTargetField[] upload_fields)
        {
            if (!_connection.Connected)
                return (int)ActionCodes.CANCEL;

            // Get the Folder field value
            string folder = SPHelper.GetUploadFieldValue(upload_fields, FIELD_NAME_FOLDER);

            // A blank Folder stops the browse with a user warning and returns DEFAULT_EDITOR
            // instead of CANCEL.
            if (string.IsNullOrWhiteSpace(folder))
            {
                _connection.Logger.LogWarnNormal("Cannot browse for content types before the SharePoint destination folder is set");

                Dialog_Code.DisplayBasicUserWarning("The Folder field must be populated with a static document folder path\r\nbefore browsing for a content type.");

                return (int)ActionCodes.DEFAULT_EDITOR;
            }

            folder = CompletePartialSharePointFolderUrl(folder);

            using (SPChooseContentTypeDialog dialog = new SPChooseContentTypeDialog(_connection, folder, field_value))
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    field_value = dialog.ContentType;
                    return (int)ActionCodes.SUCCESS;
                }
            }

            return (int)ActionCodes.DEFAULT_EDITOR;
        }

        /// <summary>
        /// There is no blank check on Folder here. A blank Folder completes to the server URL, so
        /// workflow templates are listed for the site root. The code returned by Dialog_Code passes
        /// through unchanged.
        /// </summary>
        int BrowseRunWorkflowField(ref string field_value, ref UploadTargetField[] upload_fields)
        {
            if (!_connection.Connected)
                return (int)ActionCodes.CANCEL;

            // Get the Folder field value
            string folder = SPHelper.GetUploadFieldValue(upload_fields, FIELD_NAME_FOLDER);
            folder = CompletePartialSharePointFolderUrl(folder);

            return Dialog_Code.BrowseWorkflowTemplates(_connection, folder, ref field_value);
        }

        /// <summary>
        /// Handles every field name that BrowseStaticFieldValue does not match. It needs both
        /// Folder and ContentType values and resolves the content type name to its ID. It then
        /// finds the column named by the field, and offers a browser only for taxonomy columns.
        /// Every other column type, and every failed lookup, returns DEFAULT_EDITOR after a
        /// warning.
        /// </summary>
        int BrowseCustomField(string field_name, ref string field_value, ref UploadTargetField[] upload_fields)
        {
            if (!_connection.Connected)
                return (int)ActionCodes.CANCEL;

            // Get the Folder field value
            string folder = SPHelper.GetUploadFieldValue(upload_fields, FIELD_NAME_FOLDER);
            string content_type = SPHelper.GetUploadFieldValue(upload_fields, FIELD_NAME_CONTENT_TYPE);

            if (string.IsNullOrWhiteSpace(folder))
            {
                _connection.Logger.LogWarnNormal("Cannot browse custom field before the SharePoint destination folder is set");

                Dialog_Code.DisplayBasicUserWarning("The Folder field must be populated with a static document folder path\r\nbefore browsing the current field.");

                return (int)ActionCodes.DEFAULT_EDITOR;
            }

            if (string.IsNullOrWhiteSpace(content_type))
            {
                _connection.Logger.LogWarnNormal("Cannot browse custom field before the SharePoint content type is set");

                Dialog_Code.DisplayBasicUserWarning("The ContentType field must be populated with a static content type name\r\nbefore browsing the current field.");

                return (int)ActionCodes.DEFAULT_EDITOR;
            }

            // Completion runs only after both blank checks, so only non-blank values reach the
            // server lookups below.
            folder = CompletePartialSharePointFolderUrl(folder);

            // Get the ID of the content type with the specified name
            var content_type_info = _connection.SharePoint.GetContentTypes(folder).Find(content_type);

            if (content_type_info == null)
            {
                _connection.Logger.LogWarnNormal("Unable to find the specified content type name: " + content_type);

                Dialog_Code.DisplayBasicUserWarning("A valid content type must be specified before browsing the current field.");

                return (int)ActionCodes.DEFAULT_EDITOR;
            }

            // Get the column with from the content type
            var column = _connection.SharePoint.GetContentType(folder, content_type_info.ID).GetColumnByName(field_name);

            if (column == null)
            {
                _connection.Logger.LogWarnNormal("Unable to find the specified column name: " + field_name);

                Dialog_Code.DisplayBasicUserWarning("The current field could not be matched on the specified content type.");

                return (int)ActionCodes.DEFAULT_EDITOR;
            }

            // Browse the column
            string selected_user_value = "";

            string selected_hidden_value = "";

            // The user value is discarded. Only the selected hidden value becomes the field
            // value.
            switch (column.SharePointType)
            {
                case "TaxonomyFieldType":
                case "TaxonomyFieldTypeMulti":
                    // Both single and multi taxonomy columns use the same browser. On any result
                    // other than SUCCESS the field value is left unchanged.
                    if (Dialog_Code.BrowseTaxonomyColumn(_connection, column, folder, ref selected_user_value, ref selected_hidden_value) == (int)ActionCodes.SUCCESS)
                    {
                        field_value = selected_hidden_value;
                        return (int)ActionCodes.SUCCESS;
                    }

                    return (int)ActionCodes.DEFAULT_EDITOR;
            }

            return (int)ActionCodes.DEFAULT_EDITOR;
        }

        /// <summary>
        /// Dispatches on the exact field name. Title and Document ACL have no case of their own, so
        /// they go to BrowseCustomField just like content-type columns.
        /// </summary>
        public int BrowseStaticFieldValue(string field_name, ref string field_value, 
            ref UserConfigurableParameter[] upload_parameters, ref UploadTargetField[] upload_fields)
        {
            switch (field_name)
            {
                case FIELD_NAME_FOLDER:
                    return BrowseFolderField(ref field_value, ref upload_fields);

                case FIELD_NAME_DOCUMENT_TO_REPLACE:
                    return BrowseDocumentField(ref field_value, ref upload_fields);

                case FIELD_NAME_CONTENT_TYPE:
                    return BrowseContentTypeField(ref field_value, ref upload_fields);

                case FIELD_NAME_RUN_WORKFLOW:
                    return BrowseRunWorkflowField(ref field_value, ref upload_fields);
                    
                default:
                    return BrowseCustomField(field_name, ref field_value, ref upload_fields);
            }
        }

        /// <summary>
        /// Neither declared parameter needs its own editor, and value_out is never assigned.
        /// </summary>
        public int EditCustomParameter(string parameter_id, ref UserConfigurableParameter[] upload_parameters, ref string value_out)
        {
            return (int)PriraTor.Interfaces.ActionCodes.DEFAULT_EDITOR; //means use default editor
        }

        /// <summary>
        /// Parses a permission string of alternating principal and role-list entries separated by
        /// ||, with roles separated by commas. For example, GroupA||Read,Contribute||GroupB||Full
        /// Control yields two permissions: GroupA with Read and Contribute, and GroupB with Full
        /// Control. A blank input returns null rather than an empty array.
        /// </summary>
        static DocumentPermission[] ExtractDocumentPermissionsFromString(string input_value)
        {
            DocumentPermission[] permissions = null;

            if (!string.IsNullOrWhiteSpace(input_value))
            {
                // RemoveEmptyEntries drops empty parts before pairing, so GroupA||||Read pairs
                // GroupA with Read.
                var permissions_strings = input_value.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);

                // Stepping i over odd indices takes each pair as principal then roles. An odd
                // trailing entry that has no role list is dropped.
                for (int i = 1; i < permissions_strings.Length; i += 2)
                {
                    var role_definitions = permissions_strings[i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                    DocumentPermission doc_permission = new DocumentPermission(permissions_strings[i - 1], role_definitions);

                    ArrayUtil.Append(ref permissions, doc_permission);
                }
            }

            return permissions;
        }

        /// <summary>
        /// Builds the target URL from the fields, checks the library and the destination, and
        /// uploads. It then starts any workflows and records the final URL on the connection. Every
        /// early failure logs and returns false. Any exception is caught and logged, so the method
        /// does not throw.
        /// </summary>
        public bool UploadDocument(string document_path, string index_file_path, ref UploadTargetField[] upload_fields, 
            ref UserConfigurableParameter[] upload_parameters, ref IStatusProvider status_provider)
        {
            bool success = false;

            try
            {
                string folder = "";
                string content_type = "";
                string documentSet = "";
                bool createDocSet = false;
                string[] workflows = null;
                DocumentPermission[] document_permissions = null;
                UploadTargetField[] custom_fields = new UploadTargetField[0];
                DocumentUploadMethods upload_method = DocumentUploadMethods.NEW;

                // Fields with blank values are skipped entirely: they neither set a routing value
                // nor become metadata.
                foreach (UploadTargetField field in upload_fields)
                {
                    if (!string.IsNullOrWhiteSpace(field.Value))
                    {
                        switch (field.FieldName)
                        {
                            // The Folder field sets the document upload folder
                            case FIELD_NAME_FOLDER:
                                // Folder and DocumentToReplace both write folder. Whichever comes
                                // later in upload_fields decides both the target URL and the
                                // upload method.
                                folder = field.Value;
                                upload_method = DocumentUploadMethods.NEW;
                                continue;

                            case FIELD_NAME_DOCUMENT_TO_REPLACE:
                                folder = field.Value;
                                upload_method = DocumentUploadMethods.OVERWRITE;
                                continue;

                            // The DocumentSet field sets the document set to upload into
                            case FIELD_NAME_DOCUMENT_SET:
                                // createDocSet becomes true only for a non-blank DocumentSet
                                // value, because blank values never reach the switch.
                                documentSet = field.Value;
                                createDocSet = true;
                                continue;

                            // The ContentType field sets the document type being uploaded
                            case FIELD_NAME_CONTENT_TYPE:
                                content_type = field.Value;
                                continue;

                            case FIELD_NAME_RUN_WORKFLOW:
                                // Workflow names are split on || with a space on each side, unlike
                                // the Document ACL format, which splits on a bare ||.
                                workflows = field.Value.Split(new string[] { " || " }, StringSplitOptions.RemoveEmptyEntries);
                                continue;

                            default:
                                // A prefix match, so several fields such as Document ACL 2 can
                                // each add permissions. Combine merges them with those already
                                // collected.
                                if (field.FieldName.StartsWith(FIELD_NAME_DOCUMENT_ACL))
                                {
                                    _connection.Logger.LogInfoNormal(string.Format("Extracting permission items from field: {0}", field.FieldName));

                                    DocumentPermission[] permissions = ExtractDocumentPermissionsFromString(field.Value);

                                    document_permissions = ArrayUtil.Combine(document_permissions, permissions);

                                    continue;
                                }
                                else
                                    break;
                        }
                        
                        // Reached only through the default case's break. Title and every
                        // content-type column therefore become metadata, while the routing fields
                        // leave through continue and never do.
                        ArrayUtil.Append(ref custom_fields, field);
                    }
                }

                // Complete partial destination folder URL's
                if (!Regex.IsMatch(folder.ToLower(), @"^https?://"))
                {
                    // Same completion rule as CompletePartialSharePointFolderUrl, except that a
                    // blank folder also reaches this join.
                    folder = SPHelper.UrlJoin(_connection.SharePointURL, folder);
                }

                // Obtain the destination library from the folder name
                System.Uri folder_url = new Uri(folder);
                // The library is found from the absolute form of the folder URL. Its ID is needed
                // by both GetDocumentInfo calls and by the upload.
                SPListBase document_library = _connection.SharePoint.DocumentLibraryFromURL(folder_url.AbsoluteUri);

                if (document_library == null)
                {
                    _connection.Logger.LogWarnSevere(string.Format("Could not find a document library containing folder '{0}'", folder));
                    _connection.Logger.LogUserErrorMessage(string.Format("Could not find a document library containing folder '{0}'", folder));
                    return false;
                }

                _connection.Logger.LogInfoDetail(string.Format("Document library ID is '{0}'", document_library.ID));

                // Check if document exists already
                SPDocumentInfo doc_info = _connection.SharePoint.GetDocumentInfo(document_library.ID, folder);

                // When GetDocumentInfo returns null for the target, the name is validated and the
                // folder is checked or created. The document set and file name are then added to
                // the URL. When it returns an object, folder is used as the upload URL as it
                // stands and all of these steps are skipped.
                if (doc_info == null)
                {
                    // Validate document name
                    string filename = Path.GetFileName(document_path);

                    // The name is taken from the local path, so the same name ends the SharePoint
                    // URL built below.
                    if (!SPHelper.IsDocumentNameValid(filename))
                    {
                        _connection.Logger.LogWarnSevere(@"Unable to upload document. The name must not include characters: # % & * : < > ? \ / { | } ~");
                        _connection.Logger.LogUserErrorMessage(@"Unable to upload document. The name must not include characters: # % & * : < > ? \ / { | } ~");
                        return false;
                    }

                    // Make sure the folder to upload to exists
                    if (!_connection.SharePoint.DocumentFolderExists(folder))
                    {
                        // Folder doesn't exist. Return an error if the parameter CreateMissingFolders is not checked.
                        if (SPHelper.GetParameterValueById(upload_parameters, PARAM_ID_CREATE_MISSING_FOLDERS) != CHECKED_VALUE)
                        {
                            _connection.Logger.LogWarnSevere(string.Format("SharePoint folder does not exist: '{0}'", folder));
                            _connection.Logger.LogUserErrorMessage(string.Format("SharePoint folder does not exist: '{0}'", folder));
                            return false;
                        }

                        // Folder creation is active
                        _connection.Logger.LogInfoNormal(string.Format("Creating folder '{0}'", folder));
                        // CreateFolders gets the full folder URL. A false result aborts the upload
                        // before any document set is touched.
                        if (!_connection.SharePoint.CreateFolders(folder))
                        {
                            _connection.Logger.LogWarnSevere(string.Format("Could not create/verify the destination folder: '{0}'", folder));
                            _connection.Logger.LogUserErrorMessage(string.Format("Could not create/verify the destination folder: '{0}'", folder));
                            return false;
                        }

                        _connection.Logger.LogInfoNormal("Folder creation succeeded.");
                    }

                    // The document set is made inside the destination folder with the ContentType
                    // value, and the document is then placed inside it. An existing set of that
                    // name is reused.
                    if (createDocSet)
                    {
                        folder = SPHelper.UrlJoin(folder, documentSet);

                        if (!_connection.SharePoint.DocumentFolderExists(folder))
                        {
                            // Folder creation is active
                            _connection.Logger.LogInfoNormal(string.Format("Creating DocumentSet '{0}'", folder));
                            if (!_connection.SharePoint.CreateDocumentSet(folder, content_type))
                            {
                                _connection.Logger.LogWarnSevere(string.Format("Could not create/verify the destination documentset: '{0}'", folder));
                                _connection.Logger.LogUserErrorMessage(string.Format("Could not create/verify the destination documentset: '{0}'", folder));
                                return false;
                            }

                            _connection.Logger.LogInfoNormal("DocumentSet creation succeeded.");
                        }
                    }
                    // The file name is appended last. From here on, folder holds the full document
                    // URL used for the upload, the workflows and PreviousDocumentReference.
                    folder = SPHelper.UrlJoin(folder, filename);

                    // Create the destination document URL
                    _connection.Logger.LogInfoDetail(string.Format("Using document url '{0}'", folder));

                    // A parameter value other than the two known names throws ArgumentException,
                    // which the outer catch turns into a false result. With New Version, no
                    // existence check is made before uploading.
                    NamingConflictActions naming_conflict_action =
                        NamingConflictActionFromName(SPHelper.GetParameterValueById(upload_parameters, NAMING_CONFLICT_ACTION));

                    // An existing document with the same name may exist
                    if (naming_conflict_action == NamingConflictActions.AbortUpload && _connection.SharePoint.GetDocumentInfo(document_library.ID, folder) != null)
                    {
                        _connection.Logger.LogWarnNormal("Cannot upload to " + folder + ", a document already exists with the same name");
                        _connection.Logger.LogUserErrorMessage("Cannot upload to " + folder + ", a document already exists with the same name");
                        return false;
                    }
                }

                // Format fields ready for upload
                List<MetadataField> formatted_fields = new List<MetadataField>();

                // Date values that fail to parse abort the whole upload here, before anything is
                // sent.
                success = FormatUploadTargetFields(custom_fields, ref formatted_fields);

                if (!success)
                {
                    _connection.Logger.LogWarnSevere("Unable to format upload fields. Exiting upload");
                    return false;
                }

                // Upload the document
                success = _connection.SharePoint.UploadDocument(document_path, folder, document_library.ID,
                    content_type, "", formatted_fields, document_permissions, true, upload_method);

                // If successful, start any workflow defined
                if (success && workflows != null)
                {
                    // Workflows start one at a time in listed order. success is overwritten on
                    // each call, so the result reflects the last StartWorkflow call.
                    // PreviousDocumentReference is then set even when the upload returned false.
                    for (int i = 0; i < workflows.Length; i++)
                    {
                        _connection.Logger.LogInfoDetail("Attempting start workflow");
                        success = _connection.SharePoint.StartWorkflow(folder, workflows[i]);
                    }
                }


                // Store the reference for reporting purposes
                _connection.PreviousDocumentReference = folder;
            }
            catch (Exception ex)
            {
                // An exception thrown before the upload call leaves success false. One thrown
                // later returns whatever success last held.
                _connection.Logger.LogWarnSevere("Upload failed unexpectedly: " + ex.Message);
                _connection.Logger.LogUserErrorMessage("Upload failed.");
            }

            return success;
        }

        /// <summary>
        /// Assigns the instance's own array reference, not a copy.
        /// </summary>
        public int GetBuiltinUploadFields(ref UploadTargetField[] upload_fields)
        {
            upload_fields = _upload_fields;

            return (int)ActionCodes.SUCCESS;
        }

        /// <summary>
        /// Reads the static Folder and ContentType values from the supplied fields and loads that
        /// content type's columns. Each visible, supported column is added to custom_fields. Only a
        /// failure or missing values return DEFAULT_EDITOR.
        /// </summary>
        public int GetCustomUploadFields(ref UploadTargetField[] upload_fields, ref UserConfigurableParameter[] upload_parameters, ref UploadTargetField[] custom_fields)
        {
            UploadTargetField folder_field = new UploadTargetField();
            UploadTargetField content_type_field = new UploadTargetField();

            // Counts matched fields, so the scan stops as soon as both Folder and ContentType have
            // been seen.
            int num_set_fields = 0;
            foreach (UploadTargetField upload_field in upload_fields)
            {
                if (upload_field.FieldName == FIELD_NAME_FOLDER)
                {
                    folder_field = upload_field;
                    num_set_fields++;
                }
                if (upload_field.FieldName == FIELD_NAME_CONTENT_TYPE)
                {
                    content_type_field = upload_field;
                    num_set_fields++;
                }

                if (num_set_fields == 2)
                    break;
            }

            if (num_set_fields == 2 && folder_field.Value != "" && content_type_field.Value != "")
            {
                Helper helper = new Helper();

                try
                {
                    // When Find yields null, reading ID throws NullReferenceException. The catch
                    // below reports that as a content type that was not found.
                    string content_type_id = _connection.SharePoint.GetContentTypes(folder_field.Value).Find(content_type_field.Value).ID;
                    SPColumnBase[] columns = _connection.SharePoint.GetContentType(folder_field.Value, content_type_id).Columns;

                    foreach (SPColumnBase column in columns)
                    {
                        bool was_skip = false;

                        // Hidden and unsupported columns each log their own reason. Either one
                        // alone keeps the column out of custom_fields.
                        if (column.IsHidden)
                        {
                            _connection.Logger.LogInfoNormal(string.Format("Skipping hidden field '{0}', type '{1}'", column.DisplayName, column.SharePointType));
                            was_skip = true;
                        }

                        if (column.IsUnsupportedType)
                        {
                            _connection.Logger.LogInfoNormal(string.Format("Skipping unsupported field '{0}', type '{1}'", column.DisplayName, column.SharePointType));
                            was_skip = true;
                        }

                        if (!was_skip)
                        {
                            _connection.Logger.LogInfoNormal(string.Format("Adding field '{0}', type '{1}'", column.DisplayName, column.SharePointType));

                            // Each column offers exactly one type, its PluginType, which is also
                            // passed as the selected type.
                            string[] types = { column.PluginType };

                            // column.Required and column.MaxLength fill the same argument
                            // positions that initFields sets by hand for the built-in fields.
                            UploadTargetField field = helper.CreateField(column.Name, column.DefaultValue, column.HasDefaultValue, ref types, column.PluginType,
                                                                            false, column.Required, column.MaxLength, column.MaxLength, false);

                            // Taxonomy columns are flagged using the same two type names for which
                            // BrowseCustomField offers a browser.
                            field.isCustomLookup = column.SharePointType == "TaxonomyFieldType" || column.SharePointType == "TaxonomyFieldTypeMulti";
                            field.isUserCustom = true;

                            helper.AddField(ref custom_fields, ref field);
                        }
                    }
                }
                catch(SharePointProxyException e)
                {
                    _connection.Logger.LogWarnNormal(string.Format("GetCustomUploadFields: {0}", e.InnerException.Message));
                    return (int)ActionCodes.DEFAULT_EDITOR;
                }
                catch (NullReferenceException e)
                {
                    MessageBox.Show(string.Format("The content type '{0}' was not found.", content_type_field.Value));
                    _connection.Logger.LogWarnNormal(string.Format("The content type '{0}' was not found: {1}", content_type_field.Value, e.Message));
                    return (int)ActionCodes.DEFAULT_EDITOR;
                }

                return (int)ActionCodes.SUCCESS;
            }
            else
            {
                // Reached when either field is missing or either value is an empty string.
                MessageBox.Show("Both the Folder and ContentType fields must contain a static value before auto-populating fields will work.");
                _connection.Logger.LogWarnNormal("Both the Folder and ContentType fields must contain a static value before auto-populating fields will work.");
            }

            return (int)ActionCodes.DEFAULT_EDITOR;
        }

        // This function is used to retrieve a list of upload types that are supported by the plugin.
        public int GetUploadFieldTypes(ref string[] upload_types)
        {
            upload_types = SPHelper.AllDataTypes;
            return (int)ActionCodes.SUCCESS;
        }

        /// <summary>
        /// Returns the array built by initParams, with Create Missing Folders first and Naming
        /// Conflict Action second.
        /// </summary>
        public UserConfigurableParameter[] UploadParameters
        {
            get
            {
                return _uploadParameters;
            }
        }

        /// <summary>
        /// Creates seven Text fields in a fixed order. Only Folder passes true in the seventh
        /// argument, the position that receives column.Required in GetCustomUploadFields. Document
        /// ACL passes 0 in the eighth argument, which receives column.MaxLength, where the other
        /// fields pass 255. Title and Document ACL pass false as the last argument; the rest pass
        /// true.
        /// </summary>
        void initFields()
        {
            string[] types_general = { "Text" };

            UploadTargetField field = _helper.CreateField(FIELD_NAME_FOLDER, "", false, ref types_general, types_general[0], false, true, 255, 0, true);
            _helper.AddField(ref _upload_fields, ref field);

            field = _helper.CreateField(FIELD_NAME_DOCUMENT_TO_REPLACE, "", false, ref types_general, types_general[0], false, false, 255, 0, true);
            _helper.AddField(ref _upload_fields, ref field);

            field = _helper.CreateField(FIELD_NAME_DOCUMENT_SET, "", false, ref types_general, types_general[0], false, false, 255, 0, true);
            _helper.AddField(ref _upload_fields, ref field);

            field = _helper.CreateField(FIELD_NAME_CONTENT_TYPE, "", false, ref types_general, types_general[0], false, false, 255, 0, true);
            _helper.AddField(ref _upload_fields, ref field);

            field = _helper.CreateField(FIELD_NAME_TITLE, "", false, ref types_general, types_general[0], false, false, 255, 0, false);
            _helper.AddField(ref _upload_fields, ref field);

            field = _helper.CreateField(FIELD_NAME_DOCUMENT_ACL, "", false, ref types_general, types_general[0], false, false, 0, 0, false);
            _helper.AddField(ref _upload_fields, ref field);

            field = _helper.CreateField(FIELD_NAME_RUN_WORKFLOW, "", false, ref types_general, types_general[0], false, false, 255, 0, true);
            _helper.AddField(ref _upload_fields, ref field);
        }

        /// <summary>
        /// Builds the two lookup parameters that UploadDocument reads by id. Folder creation
        /// defaults to checked, and naming conflicts default to New Version.
        /// </summary>
        void initParams()
        {
            // Checkbox to enable folder creation
            UserConfigurableParameter parameter = _helper.CreateLookupParameter(
                PARAM_ID_CREATE_MISSING_FOLDERS,
                "Create Missing Folders",
                ParameterType.LOOKUP,
                CHECKED_VALUE, "Uncheck this option to prevent upload from creating missing sub folders", ref CHECKBOX_OPTIONS, false);

            _helper.AddParameter(ref _uploadParameters, ref parameter);
            
            // Document name conflict action
            parameter = _helper.CreateLookupParameter(
                NAMING_CONFLICT_ACTION,
                "Naming Conflict Action",
                ParameterType.LOOKUP,
                NAMING_CONFLICT_ACTION_NEW_VERSION, "Select the action to use for document naming conflicts. Use New Version to upload a new version to the existing document, or Abort Upload to abort the upload and show an error", ref NAMING_CONFLICT_ACTIONS, false);

            _helper.AddParameter(ref _uploadParameters, ref parameter);
        }

        /// <summary>
        /// Turns fields into MetadataField entries, skipping ignored ones and converting date
        /// values. It returns false on the first date that cannot be formatted. The list passed in
        /// is replaced, not appended to.
        /// </summary>
        bool FormatUploadTargetFields(UploadTargetField[] upload_fields, ref List<MetadataField> formatted_fields)
        {
            formatted_fields = new List<MetadataField>();

            // Format any relevant fields
            foreach (UploadTargetField field in upload_fields)
            {
                // Skip fields flagged to be ignored
                if (field.isIgnored)
                    continue;

                string upload_field_value = field.Value;

                // Empty values are passed through unformatted and are still added, so an empty
                // field still appears in the metadata sent.
                if (!string.IsNullOrEmpty(field.Value))
                {
                    // Format date fields
                    if (field.SelectedType == "Date" || field.SelectedType == "Date & Time")
                    {
                        string date_value = "";
                        
                        if (!_connection.SharePoint.FormatDateTimeString(field.Value, out date_value))
                        {
                            _connection.Logger.LogWarnNormal("Unable to parse date value. Please ensure the date value is correctly formatted.");
                            _connection.Logger.LogUserErrorMessage("Unable to parse date value. Please ensure the date value is correctly formatted.");
                            return false;
                        }

                        _connection.Logger.LogInfoDetail("Formatted DateTime = " + date_value);

                        upload_field_value = date_value;
                    }
                }

                _connection.Logger.LogInfoDetail("Adding metadata field: " + field.FieldName);

                formatted_fields.Add(new MetadataField(field.FieldName, field.SelectedType, upload_field_value));
            }

            return true;
        }

        /// <summary>
        /// The comparison is exact and case-sensitive. Null, or any other spelling, throws
        /// ArgumentException.
        /// </summary>
        static NamingConflictActions NamingConflictActionFromName(string naming_conflict_action)
        {
            switch (naming_conflict_action)
            {
                case NAMING_CONFLICT_ACTION_ABORT_UPLOAD:
                    return NamingConflictActions.AbortUpload;
                case NAMING_CONFLICT_ACTION_NEW_VERSION:
                    return NamingConflictActions.NewVersion;
                default:
                    throw new ArgumentException(@"Naming conflict action name '" + naming_conflict_action + "' is not valid");
            }
        }

        /// <summary>
        /// Private mapping target for the two Naming Conflict Action values; only AbortUpload
        /// changes upload behaviour.
        /// </summary>
        enum NamingConflictActions
        {
            NewVersion,
            AbortUpload
        }
    }
}
