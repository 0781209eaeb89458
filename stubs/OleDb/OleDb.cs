// A small replacement for the OLE DB Excel provider (Jet and ACE are Windows parts): the members the
// form calls, reading the workbook with ExcelDataReader. Compiled into the program off Windows.
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using ExcelDataReader;

namespace System.Data.OleDb
{
	public class OleDbConnection
	{
		private readonly string connectionString;
		internal IExcelDataReader Reader;
		internal bool HasHeader;

		public OleDbConnection(string connectionString)
		{
			this.connectionString = connectionString;
		}

		/// <summary>
		/// Opens the workbook named by Data Source. With HDR=Yes (the default) in Extended
		/// Properties the first row of a sheet holds the column names.
		/// </summary>
		public void Open()
		{
			if (string.IsNullOrEmpty(connectionString))
				throw new InvalidOperationException("The ConnectionString property has not been initialized.");
			DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
			object properties;
			builder.TryGetValue("Extended Properties", out properties);
			HasHeader = !Regex.IsMatch(Convert.ToString(properties), @"HDR\s*=\s*No", RegexOptions.IgnoreCase);
			Reader = ExcelReaderFactory.CreateReader(File.OpenRead((string)builder["Data Source"]));
		}

		public void Close()
		{
			if (Reader != null)
				Reader.Dispose();
			Reader = null;
		}
	}

	public class OleDbDataAdapter
	{
		private readonly string selectCommandText;
		private readonly OleDbConnection connection;

		public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
		{
			this.selectCommandText = selectCommandText;
			connection = selectConnection;
		}

		/// <summary>
		/// Fills a table with the rows of the sheet named as [Name$] in the query, every value as
		/// text.
		/// </summary>
		public int Fill(DataSet dataSet)
		{
			string sheet = Regex.Match(selectCommandText, @"\[(.+)\$\]").Groups[1].Value;
			IExcelDataReader reader = connection.Reader;
			reader.Reset();
			while (reader.Name != sheet)
				if (!reader.NextResult())
					throw new InvalidOperationException("'" + sheet + "$' is not a valid name.");
			DataTable table = new DataTable("Table");
			for (int i = 0; i < reader.FieldCount; i++)
				table.Columns.Add("F" + (i + 1));
			if (connection.HasHeader && reader.Read())
				for (int i = 0; i < reader.FieldCount; i++)
				{
					string name = Convert.ToString(reader.GetValue(i));
					if (name != "" && !table.Columns.Contains(name))
						table.Columns[i].ColumnName = name;
				}
			while (reader.Read())
			{
				object[] values = new object[reader.FieldCount];
				for (int i = 0; i < values.Length; i++)
					values[i] = Convert.ToString(reader.GetValue(i));
				table.Rows.Add(values);
			}
			dataSet.Tables.Add(table);
			return table.Rows.Count;
		}
	}
}
