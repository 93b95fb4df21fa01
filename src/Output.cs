/*
 * Uploads a finished document to SharePoint, either as a new file in a folder or as a new version
 * of an existing document. OutputDocument picks the mode from previous_document_reference and
 * reads the folder, title and profile form settings from the three output parameters. It lets
 * SPOutputProfileDialog override them, renames the local file to the title, and then calls one of
 * the two upload helpers. The destination folder is remembered in _reuse_folder and _reused_folder
 * across calls on the same instance. A successful folder upload stores the new file's URL in the
 * connection's PreviousDocumentReference.
 */
using System;
using System.Collections.Generic;

using PriraTor.Interfaces;

using SharePoint.Interfaces;
using System.Text.RegularExpressions;
using System.IO;
using System.Windows.Forms;

namespace PriraTor.Plugins.SharePoint
{
	class Output : IOutput
	{
		private UserConfigurableParameter[] _output_params;
		private Connection _connection;

		private const string FOLDER_PARAM = "Folder";
		private const string TITLE_SOURCE_PARAM = "TitleSource";
		private const string TITLE_SOURCE_FILENAME = "Use output filename";
		private const string TITLE_SOURCE_NO_FILETYPE = "Use output filename (no file extension)";
		private const string PROFILE_FORM_PARAM = "Show Profile Form";
		
		private string[] title_source_values = { TITLE_SOURCE_FILENAME, TITLE_SOURCE_NO_FILETYPE };
		private string[] profile_form_values = { "Yes", "No" };
		/// <summary>
		/// Once this is true, OutputDocument takes the folder from _reused_folder and no longer
		/// reads the Folder parameter. Only the profile dialog can switch it off.
		/// </summary>
		private bool _reuse_folder = false;
		private string _reused_folder = "";

		private enum OutputMode
		{
			DOCUMENT,
			VERSION
		}

		public Output(Connection connection)
		{
			_connection = connection;
			Helper helper = new Helper();
			UserConfigurableParameter param = helper.CreateLookupParameter(PROFILE_FORM_PARAM, "Show Document Profile Form", ParameterType.STRING_LOOKUP, profile_form_values[0], "Whether to show a profile form for each document", ref profile_form_values, true);
			helper.AddParameter(ref _output_params, ref param);
			param = helper.CreateLookupParameter(TITLE_SOURCE_PARAM, "Document Title", ParameterType.STRING_LOOKUP, title_source_values[0], "How to fill in the Title field", ref title_source_values, true);
			helper.AddParameter(ref _output_params, ref param);
			param = helper.CreateParameter(FOLDER_PARAM, "Destination Folder URL", ParameterType.SHARE_POINT_URL, "", "URL of the destination SharePoint folder - leave blank to be prompted", true);
			helper.AddParameter(ref _output_params, ref param); 
			
			_connection.Logger.LogInfoDetail("SPOutput initialized");
		}

		#region IOutput Members

		public UserConfigurableParameter[] OutputParameters
		{
			get 
			{ 
				return _output_params;
			}
		}

		/// <summary>
		/// Only the Folder parameter has an editor. Returns 2 when not connected and 1 with
		/// value_out set when the folder dialog gives a non-empty URL. Returns 0 otherwise,
		/// including for other ids; an empty result from the dialog counts as a cancel.
		/// </summary>
		public int EditCustomParameter(string parameter_id, ref UserConfigurableParameter[] field_parameters, ref string value_out)
		{
			int return_value = 0;
			if( parameter_id == FOLDER_PARAM )
			{
				if (_connection.Connected)
				{
					string current_folder = "";

					UserConfigurableParameter folder_param;
					if (SPHelper.FindParamByName(field_parameters, FOLDER_PARAM, out folder_param))
					{
						current_folder = folder_param.Value;
					}

					string destination_folder = SPChooseFileDialog.PopFolderDialog(_connection, current_folder);
					if (destination_folder != "")
					{
						_connection.Logger.LogInfoNormal(String.Format("IOutput.EditCustomParameter: Folder chosen {0}", destination_folder));
						value_out = destination_folder;
						return_value = 1;
					}
					else
					{
						return_value = 0;
					}
				}
				else
				{
					return_value = 2;
				}
			}
			else
			{
				return_value = 0;
			}
			_connection.Logger.LogInfoNormal($"IOutput.EditCustomParameter: Return value {return_value}");
			return return_value;
		}

		public int OutputDocument(string document_path, ref UserConfigurableParameter[] output_parameters, string previous_document_reference)
		{
			// An empty previous reference means a new document. A non-empty one starts in version
			// mode, with that reference as the target URL.
			OutputMode mode = previous_document_reference == "" ? OutputMode.DOCUMENT : OutputMode.VERSION;
			string folder = "";
			string title = "";
			string documentURL = previous_document_reference;
			string comments = "";

			if (_reuse_folder)
			{
				folder = _reused_folder;
			}
			else
			{
				UserConfigurableParameter folder_param;
				// A non-empty folder parameter is latched into the reuse fields, so later
				// documents from this instance go there even if the parameter changes.
				SPHelper.FindParamByName(output_parameters, FOLDER_PARAM, out folder_param);
				folder = folder_param.Value;

				if ("" != folder)
				{
					_reuse_folder = true;
					_reused_folder = folder;
				}
			}

			UserConfigurableParameter title_source_param;
			SPHelper.FindParamByName(output_parameters, TITLE_SOURCE_PARAM, out title_source_param);
			// Only the exact "Use output filename" value keeps the extension, and any other value
			// drops it. For "C:\tmp\report.docx" the title is "report.docx" in the first case and
			// "report" in the second.
			if (title_source_param.Value == TITLE_SOURCE_FILENAME)
			{
				title = Path.GetFileName(document_path);
			}
			else
			{
				title = Path.GetFileNameWithoutExtension(document_path);
			}

			UserConfigurableParameter param;
			SPHelper.FindParamByName(output_parameters, PROFILE_FORM_PARAM, out param);
			bool show_dialog = param.Value == "Yes"; 

			// The profile form is forced whenever there is no target that can be used without
			// asking: a version upload, or a new document with no folder.
			if (mode == OutputMode.VERSION || (mode == OutputMode.DOCUMENT && folder == ""))
			{
				show_dialog = true;
			}

			if (show_dialog)
			{
				using (SPOutputProfileDialog profile_dlg = new SPOutputProfileDialog(_connection, title, folder, _reuse_folder, previous_document_reference))
				{
					switch (profile_dlg.ShowDialog())
					{
						case DialogResult.OK:
							// On OK the dialog may switch the mode either way. In document mode
							// its reuse choice replaces the remembered folder, and clearing that
							// choice empties _reused_folder, so the next document reads the
							// parameter again.
							if (profile_dlg.DocumentMode)
							{
								mode = OutputMode.DOCUMENT;
								folder = profile_dlg.Folder;
								_reuse_folder = profile_dlg.ReuseFolder;
								_reused_folder = _reuse_folder ? folder : "";
								title = profile_dlg.Title;
							}
							else
							{
								mode = OutputMode.VERSION;
								documentURL = profile_dlg.DocumentURL;
								comments = profile_dlg.Comments;
							}
							break;

						case DialogResult.Cancel:
							_connection.Logger.LogInfoNormal("User cancelled document profile dialog, cancelling document output.");
							return 0;

						default:
							_connection.Logger.LogWarnSevere("Unexpected result from document profile dialog, cancelling document output.");
							_connection.Logger.LogUserErrorMessage("Document output could not be completed because of an unexpected error in the Document Details form.");
							return -1;
					}
				}
			}

			bool upload_result = false;

			if (mode == OutputMode.DOCUMENT)
			{
				// The uploaded file's name comes from the local file path rather than from the
				// title, so the file is renamed before upload.
				document_path = RenameFile(document_path, title);
				upload_result = UploadDocumentToFolder(document_path, title, folder);
			}
			else
			{
				// The substring starts after the last "/", so the file is renamed to the document's
				// name. For example, ".../lib/a.pdf" gives "a.pdf".
				title = documentURL.Substring(documentURL.LastIndexOf("/") + 1); //need this for the RenameFile method

				document_path = RenameFile(document_path, title);
				upload_result = UploadDocumentVersion(document_path, comments, documentURL);
			}

			// Returns 1 when the upload reported success and -1 otherwise; a cancelled dialog
			// already returned 0 above.
			if (upload_result)
			{
				return 1;
			}
			else
			{
				return -1;
			}
		}

		/// <summary>
		/// Renames the file to new_file_name but keeps the file's own extension, and returns the
		/// new path. An empty name, or one containing characters that are invalid in file names,
		/// leaves the file in place and returns the old path. ChangeExtension replaces any dotted
		/// suffix of the name, so for "x.docx" the title "Q1.final" gives "Q1.docx" and the title
		/// "report" gives "report.docx".
		/// </summary>
		private string RenameFile(string file_path, string new_file_name)
		{
			char[] illegal_characters = Path.GetInvalidFileNameChars();
			string new_file_path = file_path;

			if (!string.IsNullOrEmpty(new_file_name) && new_file_name.IndexOfAny(illegal_characters) == -1)
			{
				string path = Path.GetDirectoryName(file_path);
				new_file_name = Path.ChangeExtension(new_file_name, Path.GetExtension(file_path));

				new_file_path = Path.Combine(path, new_file_name);
				File.Move(file_path, new_file_path);
			}

			return new_file_path;
		}

		/// <summary>
		/// Uploads to the existing document's URL with the given comments and no metadata fields.
		/// The URL is normalised through Uri.AbsoluteUri, which escapes characters such as spaces,
		/// and the library ID is resolved from that form.
		/// </summary>
		private bool UploadDocumentVersion(string document_path, string comments, string document_url)
		{
			Uri uri = new Uri(document_url);
			document_url = uri.AbsoluteUri; 

			SPListBase lib = _connection.SharePoint.DocumentLibraryFromURL(uri.AbsoluteUri);

			List<MetadataField> fields = new List<MetadataField>();

			return _connection.SharePoint.UploadDocument(document_path, document_url, lib.ID,"",comments, fields, null, false);
		}

		private bool UploadDocumentToFolder(string document_path, string document_title, string folder_url)
		{
			bool upload_result = false;

			string file_url = "";

			// An absolute http or https folder URL is used as given; ToLower makes the scheme
			// check case-insensitive. Any other folder is treated as relative to the site URL. The
			// file URL is the folder plus the renamed file's name.
			if (Regex.IsMatch(folder_url.ToLower(),"^https?://"))
			{
				file_url = SPHelper.UrlJoin(folder_url, Path.GetFileName(document_path));
			}
			else
			{
				folder_url = SPHelper.UrlJoin(_connection.SharePointURL, folder_url);
				file_url = SPHelper.UrlJoin(folder_url, Path.GetFileName(document_path));
			}
			
			Uri uri = new Uri(file_url);
			file_url = uri.AbsoluteUri;

			// A missing folder is created before the upload. If it cannot be created, the upload
			// stops with false and a user message.
			if (!_connection.SharePoint.DocumentFolderExists(folder_url))
			{
				if (!_connection.SharePoint.CreateFolders(folder_url))
				{
					_connection.Logger.LogWarnSevere($"Could not create/verify the destination folder: '{folder_url}'");
					_connection.Logger.LogUserErrorMessage($"Could not create/verify the destination folder: '{folder_url}'");
					return false;
				}
			}

			List<MetadataField> fields = new List<MetadataField>();
			// Title is the only metadata field set on a new document.
			fields.Add(new MetadataField("Title", document_title));
			
			SPListBase lib = _connection.SharePoint.DocumentLibraryFromURL(uri.AbsoluteUri);

			upload_result = _connection.SharePoint.UploadDocument(document_path, file_url, lib.ID, "", "", fields, null, false);
			

			if (upload_result)
			{
				_connection.Logger.LogInfoNormal("SharePoint output successful: " + file_url);
				// Only folder uploads update this reference; version uploads leave it as it was.
				_connection.PreviousDocumentReference = file_url;
			}
			
			return upload_result;
		}

		#endregion
	}
}
