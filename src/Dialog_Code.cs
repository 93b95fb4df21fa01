/*
 * Runs the browse dialogs that let a user pick a value for a column. One dialog chooses taxonomy
 * terms from the column's term set, and the other chooses workflow templates from a document
 * library. Each method returns 1 and writes its ref outputs only when the user confirms with OK.
 * Otherwise it returns 0 and leaves them unchanged. Problems are logged through the connection's
 * logger and shown to the user in a warning box.
 */
using System;
using System.Windows.Forms;
using SharePoint.Interfaces;
using SharePoint.Taxonomy;

namespace PriraTor.Plugins.SharePoint
{
	internal static class Dialog_Code
	{
		internal static void DisplayBasicUserWarning(string warning_message)
		{
			MessageBox.Show(warning_message, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// hidden_value_out is both input and output. Its current value is turned into the term
		/// list the dialog starts with, and it is replaced only on OK.
		/// </summary>
		internal static int BrowseTaxonomyColumn(Connection connection, SPColumnBase column, string folder_url, ref string user_value_out, ref string hidden_value_out)
		{
			try
			{
				// Both the term store id and the term set id are needed to open the term picker,
				// so an empty Guid in either one stops the method before any server call.
				if (column.SspId == Guid.Empty)
				{
					connection.Logger.LogWarnSevere("Unable to obtain Term Store ID from column info");
					DisplayBasicUserWarning("Unable to obtain Term Store ID from column info");
					return 0;
				}

				if (column.TermSetId == Guid.Empty)
				{
					connection.Logger.LogWarnSevere("Unable to obtain Term Set ID from column info");
					DisplayBasicUserWarning("Unable to obtain Term Set ID from column info");
					return 0;
				}

				using (TaxonomyClient client = new TaxonomyClient(connection.Settings, connection.Logger))
				{
					// Currently use the current SP web site for the Term Store client
					WebUrl web_url = connection.SharePoint.WebUrlFromPageUrl(folder_url);
					// The taxonomy client is bound to the site URL of the web that contains
					// folder_url.
					client.Initialise(connection.ConnectionOptions, web_url.SiteUrl);
					// Only the "TaxonomyFieldTypeMulti" column type allows several terms. Every
					// other type is treated as single-value.
					bool multi_value = column.SharePointType == "TaxonomyFieldTypeMulti";

					TermInfo[] initial_term_infos = TaxonomyClient.HiddenFieldValueToTermInfoArray(hidden_value_out, column.TermSetId);

					using (ChooseTerms_Form dialog = new ChooseTerms_Form(connection))
					{
						dialog.Initialise(client);
						// The selection comes back through the same array passed by ref, so the
						// conversions below read the user's choice rather than the starting terms.
						dialog.ShowForm(column.SspId, column.TermSetId, multi_value, ref initial_term_infos);

						if (dialog.DialogResult == DialogResult.OK)
						{
							user_value_out = TaxonomyClient.TermInfoArrayToUserFieldValue(initial_term_infos);
							hidden_value_out = TaxonomyClient.TermInfoArrayToHiddenFieldValue(initial_term_infos);
							return 1;
						}
					}
				}
			}
			catch (Exception ex)
			{
				connection.Logger.LogException(ex);
				DisplayBasicUserWarning("Browse taxonomy column failed - " + ex.Message);
			}
			return 0;
		}

		internal static int BrowseWorkflowTemplates(Connection connection, string folder_url, ref string value_out)
		{
			try
			{
				// Check Document Library URL is valid
				if (string.IsNullOrWhiteSpace(folder_url))
				{
					connection.Logger.LogWarnNormal("Unable browse for workflow templates. A valid document library Url is required.");
					DisplayBasicUserWarning("Unable browse for workflow templates.\r\nA valid document library url is required.");
					return 0;
				}

				// Get workflow templates from the SharePoint server
				var wfts = connection.SharePoint.GetLibraryWorkflowTemplates(folder_url);

				// The name array grows by one slot for each template, and each name goes into the
				// new last slot.
				var available_wfs = new string[] { };
				if (wfts != null && wfts.Length > 0)
				{
					// Convert workflow templates to bare string array of names
					for (var i = 0; i < wfts.Length; i++)
					{
						Array.Resize(ref available_wfs, available_wfs.Length + 1);
						available_wfs[available_wfs.GetUpperBound(0)] = wfts[i].Name;
					}

					using (var dialog = new ChooseFromListDialog(connection))
					{
						dialog.AllowMultipleSelections = true;
						dialog.FieldName = "Run Workflow(s)";
						dialog.Items = available_wfs;

						if (dialog.ShowDialog() == DialogResult.OK)
						{
							// Selected names are joined with " || ". For example, picking
							// "Approve" and "Archive" yields "Approve || Archive".
							value_out = string.Join(" || ", dialog.SelectedItems);
							return 1;
						}
					}
				}
				else
				{
					DisplayBasicUserWarning("No workflow templates found.");
				}
			}
			catch (Exception ex)
			{
				connection.Logger.LogException(ex);
				DisplayBasicUserWarning("Browse workflow templates failed - " + ex.Message);
			}

			return 0;
		}
	}
}
