/*
 * Lets a user pick a value for a KFI field from SharePoint, with the kind of browse set by the
 * "browse" parameter: a folder, a search result, a value of a list column, people, people or
 * groups, or a workflow template. The constructor builds the four parameters that
 * FieldBrowseParameters exposes. EditCustomParameter fills the lookup, root folder and user group
 * parameters when the field is set up, and BrowseField later reads them back to run the matching
 * dialog. The lookup column travels between the two as one string written by
 * ColumnSettingParser.Encode and read by Decode. In the paths shown here, return code 1 marks a
 * confirmed choice written into the caller's ref arrays.
 */
using System;
using System.Collections.Generic;

using PriraTor.Interfaces;

using SharePoint.Interfaces;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace PriraTor.Plugins.SharePoint
{
	class KfiBrowse : IKFI
	{
		public KfiBrowse(PriraTor.Interfaces.IConnection connection)
		{
			_connection = (Connection)connection;
			_helper = new PriraTor.Interfaces.Helper();

			// These six strings are the only values that BrowseField's switch and
			// FieldReturnsHiddenData recognise, so a new option here needs a matching case there;
			// otherwise BrowseField only logs a warning and returns 0.
			string[] lookup_options = { BROWSE_FOLDER_OPTION, BROWSE_LOOKUP_COLUMN_OPTION, BROWSE_SEARCH_OPTION, BROWSE_PERSON_OPTION, BROWSE_PERSON_OR_GROUP_OPTION, BROWSE_WORKFLOW_TEMPLATES };
			UserConfigurableParameter param = _helper.CreateLookupParameter(PARAM_ID_BROWSE, "Browse for", ParameterType.STRING_LOOKUP, BROWSE_FOLDER_OPTION, "What this KFI field will browse", ref lookup_options, false);
			_helper.AddParameter(ref _kfi_parameters, ref param);
			// The lookup, root folder and user group parameters start empty and are filled through
			// EditCustomParameter, whose switch uses the same PARAM_ID constants.
			param = _helper.CreateParameter(PARAM_ID_LOOKUP, BROWSE_LOOKUP_COLUMN_OPTION, ParameterType.LOOKUP_COLUMN, "", "Details of the lookup column", true);
			_helper.AddParameter(ref _kfi_parameters, ref param); 
			param = _helper.CreateParameter(PARAM_ID_ROOT_FOLDER, "Root Folder", ParameterType.SHARE_POINT_URL, "", "Specify the url to display at when browsing for folders", true);
			_helper.AddParameter(ref _kfi_parameters, ref param);
			param = _helper.CreateParameter(PARAM_ID_USER_GROUP, "User Group", ParameterType.SHARE_POINT_URL, "", "Use this to limit the Person lookup to people within the specified group, or leave blank to lookup all users", true);
			_helper.AddParameter(ref _kfi_parameters, ref param);

			_connection.Logger.LogInfoDetail("SPKFI initialized");
		}

		#region IKFI Members

		private Connection _connection;
		private Helper _helper;
		private UserConfigurableParameter[] _kfi_parameters;

		private const string BROWSE_FOLDER_OPTION = "Folder";
		private const string BROWSE_LOOKUP_COLUMN_OPTION = "Lookup Column";
		private const string BROWSE_SEARCH_OPTION = "Search";
		private const string BROWSE_PERSON_OPTION = "Person";
		private const string BROWSE_PERSON_OR_GROUP_OPTION = "Person or Group";
		private const string BROWSE_WORKFLOW_TEMPLATES = "Workflow Templates";

		/// <summary>
		/// Lives as long as this instance, so the search form reopens with the criteria of the last
		/// confirmed search. A cancelled search leaves it unchanged, and it is null until the first
		/// confirmed search.
		/// </summary>
		private SPSearchForm.SearchCriteria _lastSearchSettings;

		private const string PARAM_ID_BROWSE = "browse";
		private const string PARAM_ID_LOOKUP = "lookup";
		private const string PARAM_ID_ROOT_FOLDER = "RootFolder";
		private const string PARAM_ID_USER_GROUP = "UserGroup";

		

		/// <summary>
		/// Runs the dialog chosen by the browse parameter and writes the display text into
		/// values_out and, in lookup and person modes, the stored value into hidden_values_out.
		/// Returns 2 without any UI when not connected and 1 after a confirmed choice. Returns 0 on
		/// cancel, on a missing browse parameter or on an unknown option, -1 for a lookup column
		/// setup error, and -99 when an exception is caught. The taxonomy and workflow template
		/// paths return whatever Dialog_Code returns. On entry, hidden_values_out[0] is read to
		/// preselect the previous lookup value.
		/// </summary>
		public int BrowseField(ref UserConfigurableParameter[] kfi_parameters, ref string[] values_out, ref string[] hidden_values_out)
		{
			int return_val = 0;

			if (_connection.Connected)
			{
				_connection.Logger.LogInfoDetail("IKFI.BrowseField: Connected");
				try
				{
					UserConfigurableParameter browse_param;
					if (SPHelper.FindParamByName(kfi_parameters, PARAM_ID_BROWSE, out browse_param))
					{
						string value = browse_param.Value;
						string kfi_folder = "";

						string input_folder = "";
						string column_setting = "";

						switch (value)
						{
							case BROWSE_FOLDER_OPTION:
								UserConfigurableParameter root_param;
								// An empty root folder falls back to the site URL. A root folder
								// that does not begin with the site URL (compared
								// case-insensitively) is treated as relative and joined onto it,
								// so "Shared Documents" becomes the site URL joined with that
								// path, while an absolute URL under the site is used as is.
								SPHelper.FindParamByName(kfi_parameters, PARAM_ID_ROOT_FOLDER, out root_param);
								kfi_folder = root_param.Value;

								if (String.IsNullOrEmpty(kfi_folder))
								{
									kfi_folder = _connection.SharePointURL;
								}
								else if (!kfi_folder.StartsWith(_connection.SharePointURL, StringComparison.CurrentCultureIgnoreCase))
								{
									kfi_folder = SPHelper.UrlJoin(_connection.SharePointURL,kfi_folder);
								}

								// On cancel, values_out keeps its old contents and return_val
								// stays 0.
								using (SPChooseFileDialog fileDialog = new SPChooseFileDialog(_connection, SPChooseFileDialog.FileOrFolder.FOLDER))
								{
									fileDialog.DisplaySubNodes(kfi_folder);
									if (fileDialog.ShowDialog() != DialogResult.Cancel)
									{
										string page_url = fileDialog.ChosenUrl;
										_connection.Logger.LogInfoDetail(String.Format("IKFI.BrowseField: Folder chosen {0}", page_url));
										values_out = new string[] { page_url };
										return_val = 1;
									}
								}
								break;

							case BROWSE_SEARCH_OPTION:
								// Passing _lastSearchSettings restores the previous criteria. The
								// break inside the using leaves the switch on cancel and still
								// disposes the form.
								using (SPSearchForm searchForm = new SPSearchForm(_connection, true, _lastSearchSettings))
								{
									if( searchForm.ShowDialog() == DialogResult.Cancel )
										break;

									string searched_url = searchForm.ChosenUrl;
									_connection.Logger.LogInfoDetail($"IKFI.BrowseField: Folder chosen {searched_url}");
									_lastSearchSettings = searchForm.Settings;
									values_out = new string[] { searched_url };
									return_val = 1;
								}

								break;

							case BROWSE_LOOKUP_COLUMN_OPTION:
								UserConfigurableParameter param;

								// A missing lookup parameter is treated like an empty one, which
								// is rejected below with -1 and a user message.
								if (SPHelper.FindParamByName(kfi_parameters, PARAM_ID_LOOKUP, out param))
									column_setting = param.Value;
								else
									column_setting = "";
	
								input_folder = "";
								
								if (column_setting == "")
								{
									_connection.Logger.LogWarnNormal("IKFI.BrowseField: Lookup column data has not been set yet, cancelling browse.");
									_connection.Logger.LogUserErrorMessage("Error: No lookup column defined. Please choose a lookup column in the SharePoint tab of the KFI field editor dialog.");
									return -1;
								}

								// The saved setting holds the folder URL and column GUID written
								// by EditCustomParameter. The column is looked up again by GUID on
								// each browse, so a column that can no longer be found is reported
								// with -1 rather than browsed.
								ColumnSettingParser parser = new ColumnSettingParser();
								if (!parser.Decode(column_setting))
								{
									_connection.Logger.LogWarnNormal("IKFI.BrowseField: Lookup column parse error, cancelling browse. " + column_setting);
									_connection.Logger.LogUserErrorMessage("Error reading the saved lookup column details.\r\nCannot identify which column to browse.");
									return -1;
								}

								input_folder = parser.FolderURL;
								Guid col_uuid = parser.ColumnID;
								SPColumnBase column = _connection.SharePoint.GetColumnById(input_folder, col_uuid);
								if (column == null)
								{
									_connection.Logger.LogWarnNormal($"IKFI.BrowseField: Lookup column not found. '{parser.ColumnName}', '{parser.ColumnID}', '{parser.FolderURL}'");
									_connection.Logger.LogUserErrorMessage($"Error: could not find the lookup column named '{parser.ColumnName}'. Has it been deleted?\n\nPlease check the settings in the SharePoint tab of the KFI field editor dialog");
									return -1;
								}

								// items and hidden_values are parallel lists: a selected index
								// from the dialog indexes both, so hidden_values[index] below
								// gives the stored value for that displayed entry. Every branch
								// must keep the two lists the same length.
								List<string> items = new List<string>(); 
								List<string> hidden_values = new List<string>();
								string column_type = column.SharePointType;

								switch (column_type)
								{
									case "Lookup":
									case "LookupMulti":
									case "User":
									case "UserMulti":
										// Person columns read the site's user information list
										// with no group limit, and other lookup columns read the
										// target list's lookup field. A failed read is only
										// logged, so the dialog still opens, possibly with an
										// empty list.
										string website_url =_connection.SharePoint.WebUrlFromPageUrl(input_folder).SiteUrl;
										string list_id = column.LookupListID;
										string lookup_field_name = column.LookupFieldName;

										if (column.SharePointType == "User" || column.SharePointType == "UserMulti")
										{
											if (!_connection.SharePoint.GetFieldValuesFromUserInfoList(website_url, true, true, null, ref items, ref hidden_values))
											{
												_connection.Logger.LogWarnNormal($"IKFI.BrowseField: could not retrieve user lookup list items. '{website_url}', '{list_id}', '{lookup_field_name}'");
											}
										}
										else
										{
											if(!_connection.SharePoint.GetFieldValuesFromList(website_url, list_id, lookup_field_name, ref items, ref hidden_values))
											{
												_connection.Logger.LogWarnNormal($"IKFI.BrowseField: could not retrieve lookup list items. '{website_url}', '{list_id}', '{lookup_field_name}'");
											}
										}
										break;

									case "Choice":
									case "MultiChoice":
										// Choice values are both displayed and stored, so
										// hidden_values is set to the same list object as items.
										items = column.Choices;
										hidden_values = items;
										break;

									case "TaxonomyFieldType":
									case "TaxonomyFieldTypeMulti":
										{
											_connection.Logger.LogInfoDetail("Executing BrowseTaxonomyColumn");
											// Taxonomy columns use their own dialog and return its
											// code directly, skipping the list dialog below.
											// values_out and hidden_values_out must each hold at
											// least one element here, because element 0 of each is
											// passed by reference.
											return Dialog_Code.BrowseTaxonomyColumn(_connection, column, input_folder, ref values_out[0], ref hidden_values_out[0]);
										}

									default:
										// An unhandled column type still falls through to the list
										// dialog below, with empty lists.
										_connection.Logger.LogWarnNormal($"IKFI.BrowseField: unexpected type '{column.SharePointType}'");
										break;
								}
								
								using (ChooseFromListDialog dlg = new ChooseFromListDialog(_connection))
								{
									dlg.AllowMultipleSelections = column.IsMultiValueType;
									dlg.FieldName = column.DisplayName;
									dlg.FieldDescription = column.Description;
									dlg.Items = items.ToArray();
									// A non-empty previous stored value is unpacked into display
									// texts so they can be preselected. The column default is used
									// only when there is no previous value. A value that fails to
									// unpack is logged, and nothing is preselected.
									if (hidden_values_out.Length > 0 && !String.IsNullOrEmpty(hidden_values_out[0]))
									{
										string[] previous_value;
										string[] previous_display;

										previous_value = new string[] { };
										previous_display = new string[] { };

										if (column.UnpackValue(hidden_values_out[0], ref previous_display, ref previous_value))
										{
											dlg.SelectedItems = previous_display;
											_connection.Logger.LogInfoDetail($"IKFI.BrowseField: Setting previously-selected value of {hidden_values_out[0]}");
										}
										else
										{
											_connection.Logger.LogWarnSevere($"IKFI.BrowseField: Failed to unpack Sharepoint field value '{hidden_values_out[0]}'");
										}
									}
									else if (column.DefaultValue != "")
									{
										dlg.SelectedItem = column.DefaultValue;
										_connection.Logger.LogInfoDetail($"IKFI.BrowseField: Setting column default value of {column.DefaultValue}");
									}

									if (dlg.ShowDialog() != DialogResult.Cancel)
									{
										// Each selected index picks the matching stored value from
										// hidden_values. The column then packs the chosen texts
										// and stored values into its own formats; for a Choice
										// column the two inputs are the same strings.
										List<string> hidden_values_chosen = new List<string>();
										foreach (int index in dlg.SelectedIndices)
										{
											hidden_values_chosen.Add(hidden_values[index]);
										}

										// column_setting and value are reused here to hold the packed
										// display text and the packed stored value.
										column_setting = column.PackDisplayValue(dlg.SelectedItems);
										value = column.PackValue(dlg.SelectedItems, hidden_values_chosen.ToArray());
										_connection.Logger.LogInfoDetail($"IKFI.BrowseField: Lookup value chosen {column_setting} : {value}");
										// Both output arrays are replaced with new one-element
										// arrays, so their previous contents are dropped.
										values_out = new string[] { column_setting };
										hidden_values_out = new string[] { value };

										return_val = 1;
									}
								}

								break;
	
							case BROWSE_PERSON_OPTION:
								UserConfigurableParameter group_param;
								// The user group parameter, which EditCustomParameter fills with
								// group display text, is passed on unchanged to limit the person
								// list.
								SPHelper.FindParamByName(kfi_parameters, PARAM_ID_USER_GROUP, out group_param);
								string group_url = group_param.Value;
								string display_out = "";
								string value_out = "";

								// The shared output arrays are replaced only when a value was chosen,
								// so a cancel leaves the field as it was.
								return_val = BrowsePeopleAndGroups(true, false, group_url, ref display_out, ref value_out);

								if (return_val == 1)
								{
									values_out = new string[] { display_out };
									hidden_values_out = new string[] { value_out };
								}
								break;

							case BROWSE_PERSON_OR_GROUP_OPTION:
								string new_display_out = "";
								string new_value_out = "";
								
								// Person or Group mode asks for both users and groups and passes
								// an empty group, so no group limit is given.
								return_val = BrowsePeopleAndGroups(true, true, "", ref new_display_out, ref new_value_out);

								if (return_val == 1)
								{
									values_out = new string[] { new_display_out };
									hidden_values_out = new string[] { new_value_out };
								}

								break;

							case BROWSE_WORKFLOW_TEMPLATES:
								// Workflow template browsing uses the root folder parameter and
								// passes values_out[0] by reference, so values_out must already
								// have an element. Its result code is returned unchanged.
								string root_folder = SPHelper.GetParameterValueById(kfi_parameters, PARAM_ID_ROOT_FOLDER);
								return_val = Dialog_Code.BrowseWorkflowTemplates(_connection, root_folder, ref values_out[0]);

								break;

							default:
								_connection.Logger.LogWarnNormal($"IKFI.BrowseField: unexpected browse value '{browse_param.Value}'");
								break;
						}
					}
				}
				catch (Exception ex)
				{
					// Any exception from a dialog or a SharePoint call is logged, shown to the
					// user and reported as -99.
					_connection.Logger.LogErrorSevere("IKFI.BrowseField: Error browsing field: " + ex.Message);
					_connection.Logger.LogUserErrorMessage("There was an error browsing the field: " + ex.Message);
					return_val = -99;
				}
			}
			else
			{
				return_val = 2;
			}

			return return_val;
		}

		/// <summary>
		/// Shows a multi-select list of users, groups or both, optionally limited to user_group,
		/// always read from the connection's root SharePoint URL. On OK it writes the comma-joined
		/// display names to value_out and the stored form to hidden_value_out. Returns 1 on OK and
		/// 0 for any other dialog result, leaving the outputs untouched. Returns -1 when the list
		/// cannot be read or an exception occurs.
		/// </summary>
		private int BrowsePeopleAndGroups(bool include_users, bool include_groups, string user_group, ref string value_out, ref string hidden_value_out)
		{
			int return_val = 0;

			try
			{
				List<string> items = new List<string>();
				List<string> hidden_values = new List<string>();

				if (_connection.SharePoint.GetFieldValuesFromUserInfoList (_connection.SharePointURL, include_users, include_groups, user_group, ref items, ref hidden_values))
				{
					using (ChooseFromListDialog dlg = new ChooseFromListDialog (_connection))
					{
						dlg.AllowMultipleSelections = true;
						dlg.FieldName = "Choose one or more items in list";
						dlg.Items = items.ToArray ();

						if (include_users && include_groups)
						{
							dlg.FieldDescription = "SharePoint Person And Group Lookup";
						}
						else if (include_users)
						{
							dlg.FieldDescription = "SharePoint Person Lookup";
						}
						else
						{
							dlg.FieldDescription = "SharePoint Group Lookup";
						}

						if (dlg.ShowDialog () == DialogResult.OK)
						{
							value_out = "";
							hidden_value_out = "";

							// SelectedItems and SelectedIndices are walked at the same position,
							// so they must be in the same order. For picks "Ann" and "Bob" whose
							// stored values are "3" and "7", value_out becomes "Ann,Bob" and
							// hidden_value_out becomes "3;#Ann;#7;#Bob;#", with each entry ending
							// in ";#".
							for (int selected_index = 0; selected_index < dlg.SelectedItems.Length; selected_index++)
							{
								value_out += String.IsNullOrEmpty(value_out) ? dlg.SelectedItems[selected_index] : "," + dlg.SelectedItems[selected_index];
								hidden_value_out += hidden_values[dlg.SelectedIndices[selected_index]] + ";#" + dlg.SelectedItems[selected_index] + ";#";
							}
							
							_connection.Logger.LogInfoDetail($"IKFI.BrowseField: Lookup value chosen {value_out} : {hidden_value_out}");
							return_val = 1;
						}
					}
				}
				else
				{
					_connection.Logger.LogWarnSevere("BrowsePeopleAndGroups failed");
					_connection.Logger.LogUserErrorMessage("Browse SharePoint people and groups failed");
					return_val = -1;
				}
			}
			catch (Exception ex)
			{
				_connection.Logger.LogWarnSevere("BrowsePeopleAndGroups Ex: " + ex.Message);
				_connection.Logger.LogUserErrorMessage("BrowsePeopleAndGroups error - " + ex.Message);
				return_val = -1;
			}

			return return_val;
		}
		

		/// <summary>
		/// Fills one of the parameters that BrowseField reads: the lookup column, the root folder
		/// or the user group. Returns 2 without any UI when not connected, and 1 with value_out set
		/// after a confirmed choice. Returns 0 on cancel or an unknown id, and -1 when the chosen
		/// column cannot be encoded or the group list fails.
		/// </summary>
		public int EditCustomParameter(string parameter_id, ref UserConfigurableParameter[] kfi_parameters, ref string value_out)
		{
			int return_val = 0;
			if (!_connection.Connected)
			{
				return 2;
			}

			UserConfigurableParameter browse_param;
			string browse_for = SPHelper.FindParamByName(kfi_parameters, PARAM_ID_BROWSE, out browse_param)? browse_param.Value : "";

			switch (parameter_id)
			{
					case PARAM_ID_LOOKUP:
						// The lookup parameter only applies in Lookup Column mode. In any other
						// mode the user is told so, and 0 is returned without opening the column
						// browser.
						if (browse_for != BROWSE_LOOKUP_COLUMN_OPTION)
						{
							System.Windows.Forms.MessageBox.Show("This is not a lookup column KFI, so lookups are not required.", "Not Required", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
							return 0;
						}

						UserConfigurableParameter lookup_param;

						string cur_column_setting = SPHelper.FindParamByName(kfi_parameters, PARAM_ID_LOOKUP, out lookup_param)? lookup_param.Value : "";

						SPBrowseColumnsDialog dlg;

						ColumnSettingParser parser = new ColumnSettingParser();
						// A setting that decodes reopens the column browser at the previously
						// chosen folder, column and content type. An empty or unreadable setting
						// starts at the site URL with nothing selected, and a log entry is made
						// only when the text was non-empty.
						if (parser.Decode (cur_column_setting))
						{
							dlg = new SPBrowseColumnsDialog (_connection, parser.FolderRootURL, parser.FolderURL, parser.ColumnID, parser.ColumnName, parser.ContentTypeID,parser.ContentTypeName);
						} 
						else
						{
							if (cur_column_setting != "")
							{
								_connection.Logger.LogInfoDetail($"IKFI.EditCustomParameter: Couldn't parse lookup column value '{cur_column_setting}'");
							}
							dlg = new SPBrowseColumnsDialog(_connection, _connection.SharePointURL, "", Guid.Empty, "", "", "");
						}

						using (dlg)
						{
							if (dlg.ShowDialog() != DialogResult.Cancel)
							{
								parser = new ColumnSettingParser ();
								// The chosen folder, column and content type are encoded into one
								// string, in the format that BrowseField's Decode reads back.
								if (parser.Encode(dlg.FolderRootURL, dlg.SelectedFolder, dlg.SelectedColumnID, dlg.SelectedColumnName, dlg.SelectedContentTypeID, dlg.SelectedContentTypeName))
								{
									_connection.Logger.LogInfoDetail ("IKFI.EditCustomParameter: Column chosen " + dlg.SelectedColumnName);
									value_out = parser.ColumnSetting;
									return_val = 1;
								} else
								{
									_connection.Logger.LogWarnSevere("IKFI.EditCustomParameter: Error encoding lookup column value");
									_connection.Logger.LogUserErrorMessage("Error: Could not save lookup column value.");
									return_val = -1;
								}
							}
							else
							{
								_connection.Logger.LogInfoDetail ("IKFI.EditCustomParameter: User cancelled browse dialog");
							}
						}

						break;

					case PARAM_ID_ROOT_FOLDER:
						using (SPChooseFileDialog fileDialog = new SPChooseFileDialog(_connection, SPChooseFileDialog.FileOrFolder.FOLDER))
						{
							// The folder browser always starts at the site URL, whatever the
							// parameter currently holds.
							fileDialog.DisplaySubNodes(_connection.SharePointURL);
							if (fileDialog.ShowDialog() == DialogResult.Cancel)
								break;

							string page_url = fileDialog.ChosenUrl;
							_connection.Logger.LogInfoDetail(String.Format("IKFI.BrowseField: Folder chosen {0}", page_url));
							value_out = page_url;
							return_val = 1;
						}

						break;

					case PARAM_ID_USER_GROUP:
						// Only groups are listed, and only the display text is kept as the
						// parameter value; the packed hidden value is thrown away. When several
						// groups are chosen, the value is their comma-joined names.
						string hidden_goes_nowhere = "";
						return_val = BrowsePeopleAndGroups (false, true, "", ref value_out, ref hidden_goes_nowhere);
						break;
					default:
						_connection.Logger.LogWarnNormal($"IKFI.EditCustomParameter: Unexpected parameter id '{parameter_id}'");
						break;
			}
			return return_val;
		}

		/// <summary>
		/// Returns 1 for the modes whose BrowseField path writes hidden_values_out (Lookup Column,
		/// Person, and Person or Group). Returns 0 for every other mode, or when the browse
		/// parameter is missing.
		/// </summary>
		public int FieldReturnsHiddenData(ref UserConfigurableParameter[] field_parameters)
		{
			UserConfigurableParameter browse_param;
			int retval = 0;

			if (SPHelper.FindParamByName(field_parameters, PARAM_ID_BROWSE, out browse_param))
			{
				string browse_for = browse_param.Value;
				if( browse_for == BROWSE_LOOKUP_COLUMN_OPTION || browse_for == BROWSE_PERSON_OPTION || browse_for == BROWSE_PERSON_OR_GROUP_OPTION ) 
				{
					retval = 1;
				}
			}

			return retval;
		}

		/// <summary>
		/// Reports 1 for every mode, ignoring the parameters.
		/// </summary>
		public int FieldUsesOwnDialog(ref UserConfigurableParameter[] field_parameters)
		{
			return 1;
		}

		/// <summary>
		/// Returns the array built in the constructor itself, so every call yields the same
		/// instance.
		/// </summary>
		public UserConfigurableParameter[] FieldBrowseParameters
		{
			get 
			{
				return _kfi_parameters;
			}
		}

		#endregion
	}
}
