/*
 * Packs a column reference (folder URL, root URL, column name, column GUID and optionally a
 * content type name and id) into one ":::"-separated string, and unpacks such a string back into
 * fields. Encode and Decode both overwrite every field they set, so the read-only properties
 * always reflect the last call made. A setting has 4 parts without a content type and 6 with one.
 */
using System;

namespace PriraTor.Plugins.SharePoint
{
	public class ColumnSettingParser
	{
		private string _column_setting;
		private string _folder_url;
		private string _folder_root_url;
		private Guid _column_id;
		private string _column_name;
		private string _content_type_id;
		private string _content_type_name;

		public string ColumnSetting
		{
			get { return _column_setting; }
		}

		public string FolderURL
		{
			get { return _folder_url; }
		}

		public string FolderRootURL
		{
			get { return _folder_root_url; }
		}

		public Guid ColumnID
		{
			get { return _column_id; }
		}

		public string ColumnName
		{
			get { return _column_name; }
		}

		public string ContentTypeID
		{
			get { return _content_type_id; }
		}

		public string ContentTypeName
		{
			get { return _content_type_name; }
		}

		/// <summary>
		/// Accepts exactly 4 or 6 parts; any other count returns false and leaves the folder,
		/// column and content type fields as they were, although ColumnSetting is already replaced.
		/// For example, "lib:::root:::Status:::&lt;guid&gt;" splits into 4 parts and clears both
		/// content type fields to "".
		/// </summary>
		public bool Decode(string column_setting)
		{
			var decoded = false;

			_column_setting = column_setting;

			try
			{
				// url:::root url:::column name:::column id:::content type name:::content type id
				string[] parts = column_setting.Split(new []{":::"}, StringSplitOptions.None);

				// The fourth part must parse as a Guid for either case to succeed.
				switch (parts.Length)
				{
					case 4:
						_folder_url = parts[0];
						_folder_root_url = parts[1];
						_column_name = parts[2];
						_column_id = new Guid(parts[3]);

						_content_type_name = "";
						_content_type_id = "";
						decoded = true;
						break;

					case 6:
						_folder_url = parts[0];
						_folder_root_url = parts[1];
						_column_name = parts[2];
						_column_id = new Guid(parts[3]);

						_content_type_name = parts[4];
						_content_type_id = parts[5];
						decoded = true;
						break;
				}
			}
			catch (Exception ex)
			{
				// ArgumentException and its subclasses turn into a false result; any other
				// exception is rethrown to the caller.
				if (ex is ArgumentException ||
				    ex is ArgumentOutOfRangeException)
				{
					return false;
				}
				throw ex;
			}

			return decoded;
		}

		/// <summary>
		/// Parameters arrive root-first, but the string is built folder-first so that Decode reads
		/// parts[0] as the folder URL. The method always returns true.
		/// </summary>
		public bool Encode(string folder_root_url, string folder_url, Guid column_id, string column_name, string content_type_id, string content_type_name)
		{
			var encoded = false;

			_folder_root_url = folder_root_url;
			_folder_url = folder_url;
			_column_id = column_id;
			_column_name = column_name;
			_content_type_id = content_type_id;
			_content_type_name = content_type_name;

			// The short 4-part form is used only when both content type values are empty. If just
			// one is empty, the 6-part form is written with an empty slot.
			if (content_type_id == "" && content_type_name == "")
			{
				_column_setting = $"{folder_url}:::{folder_root_url}:::{column_name}:::{column_id}";
				encoded = true;
			}
			else
			{
				_column_setting = $"{folder_url}:::{folder_root_url}:::{column_name}:::{column_id}:::{content_type_name}:::{content_type_id}";
				encoded = true;
			}

			return encoded;
		}
	}
}
