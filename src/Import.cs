/*
 * Adapts a SharePoint connection to the IImport interface. The constructor builds one
 * user-configurable parameter holding the source folder URL, which ImportParameters hands out.
 * EditCustomParameter lets the host fill that parameter through a folder dialog, but only while
 * the connection is connected, starting from the parameter's current value. ImportDocument reads
 * the same parameter as the starting folder, asks for a file and downloads it into the folder the
 * host gives. On success it records the file as the connection's previous document reference, and
 * both methods log their integer result before returning.
 */
using SharePoint.Interfaces;
using PriraTor.Interfaces;

namespace PriraTor.Plugins.SharePoint
{
    /// <summary>
    /// Implementation of the IImport interface.
    /// </summary>
    internal class Import : IImport
    {
        /// <summary>
        /// Filled by the constructor through Helper.AddParameter, which takes it by ref;
        /// ImportParameters returns this same array instance.
        /// </summary>
        private UserConfigurableParameter[] _import_params;

        private Connection _connection;

        /// <summary>
        /// Shared id that links the constructor's parameter to the lookups by name in both IImport
        /// methods, so all three uses must match.
        /// </summary>
        private const string IMPORT_FOLDER_PARAM = "ImportFolder";

        public Import(Connection connection)
        {
            _connection = connection;

            Helper helper = new Helper();

            var param =
                helper.CreateParameter(
                    IMPORT_FOLDER_PARAM,
                    "Source Folder URL",
                    ParameterType.paramTypePath,
                    "", 
                    "URL of the source SharePoint folder - leave blank to be prompted",
                    true
                    );
            helper.AddParameter(ref _import_params, ref param);

            _connection.Logger.LogInfoDetail("SPImport initialized");
        }

		#region IImport members

        /// <summary>
        /// Returns 1 and sets value_out when a folder is chosen. Returns 2 when not connected, and
        /// 0 for an unknown id or an empty dialog result. value_out is left unchanged unless the
        /// result is 1.
        /// </summary>
        int IImport.EditCustomParameter(string parameter_id, ref UserConfigurableParameter[] import_parameters, ref string value_out)
        {
            int ret_val = 0;

            if (parameter_id == IMPORT_FOLDER_PARAM)
            {
                if (_connection.Connected)
                {
                    string import_folder = "";
                    UserConfigurableParameter param;
                    // If the parameter is missing from import_parameters, the dialog is given an
                    // empty starting folder.
                    if (SPHelper.FindParamByName(import_parameters, IMPORT_FOLDER_PARAM, out param))
                    {
                        import_folder = param.Value;
                    }

                    string chosen_folder = SPChooseFileDialog.PopFolderDialog(_connection, import_folder);

                    if (chosen_folder != "")
                    {
                        _connection.Logger.LogInfoNormal(
                            $"IImport.EditCustomParameter: Folder chosen {chosen_folder}"
                            );

                        value_out = chosen_folder;

                        ret_val = 1;
                    }
                    else
                    {
                        ret_val = 0;  // Importer reported that param cannot be edited. 
                    }
                }
                else
                {
                    ret_val = 2;  // Importer not connected
                }
            }
            else
            {
                ret_val = 0; // unrecognized param_id
            }

            _connection.Logger.LogInfoNormal(
                $"IImport.EditCustomParameter: Return value {ret_val}"
                );
            return ret_val;
        }


		/// <summary>
		/// Imports a document to the specified directory.
		/// </summary>
        int IImport.ImportDocument(
            string import_folder,
            ref UserConfigurableParameter[] import_parameters,
            ref string returned_document_path
            )
		{
            int ret_val = 0; // import abort.  This is the default return value, as per the docs.

            string retrieval_folder = "";
            UserConfigurableParameter param;
            if (SPHelper.FindParamByName(import_parameters, IMPORT_FOLDER_PARAM, out param))
            {
                retrieval_folder = param.Value;
            }

            // retrieval_folder stays empty when the parameter is missing.
            string chosen_file = SPChooseFileDialog.PopFileDialog(_connection, retrieval_folder);
			// An empty result skips the download, so ret_val stays 0 and returned_document_path is
			// left untouched.
			if (chosen_file != "")
			{
				// Search SharePoint for the document & save it
				string saved_document_path = "";
                if (_connection.SharePoint.DownloadDocument(chosen_file, import_folder, ref saved_document_path))
				{
                    // Set only after a successful download, so a failed import keeps the earlier
                    // reference.
                    _connection.PreviousDocumentReference = chosen_file;

                    returned_document_path = saved_document_path;
					_connection.Logger.LogInfoNormal("Import succeeded.");
                    ret_val = 1;  // import is success.
                }
				else
				{
					_connection.Logger.LogWarnSevere("Import failed.");
				}
			}

            _connection.Logger.LogInfoDetail(
                $"IImport.ImportDocument: Return value {ret_val}"
                );
            return ret_val;
        }


        /// <summary>
        /// The array is not copied, so callers see and share the constructor's instance.
        /// </summary>
        UserConfigurableParameter[] IImport.ImportParameters
        {
            get { return _import_params; }
        }

        #endregion
    }
}
