// Stand-in for the SQLite wrapper plug-in (SqliteDatabase, DataTable): hands each query on to Microsoft.Data.Sqlite; not the plug-in.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

public class DataRow : Dictionary<string, object>
{
}

public class DataTable
{
	public List<DataRow> Rows = new List<DataRow>();
}

/// <summary>
/// One database file. A file that is missing or empty (nothing was shipped to copy) is made from
/// its schema: the file of the same name with ".sql" in Application.streamingAssetsPath
/// (Badge.db from StreamingAssets/Badge.sql).
/// </summary>
public class SqliteDatabase
{
	private readonly string connectionString;

	public SqliteDatabase(string dbPath)
	{
		SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
		builder.DataSource = dbPath;
		builder.Mode = SqliteOpenMode.ReadWriteCreate;
		builder.Pooling = false;
		connectionString = builder.ToString();

		FileInfo file = new FileInfo(dbPath);
		if (!file.Exists || file.Length == 0)
		{
			string schema = Path.Combine(Application.streamingAssetsPath, Path.GetFileNameWithoutExtension(dbPath) + ".sql");
			if (File.Exists(schema))
			{
				Debug.Log("SqliteDatabase: " + dbPath + " made from " + schema);
				ExecuteNonQuery(File.ReadAllText(schema));
			}
		}
	}

	public DataTable ExecuteQuery(string query)
	{
		DataTable table = new DataTable();
		using (SqliteConnection connection = new SqliteConnection(connectionString))
		{
			connection.Open();
			using (SqliteCommand command = connection.CreateCommand())
			{
				command.CommandText = query;
				using (SqliteDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						DataRow row = new DataRow();
						for (int i = 0; i < reader.FieldCount; i++)
						{
							row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
						}
						table.Rows.Add(row);
					}
				}
			}
		}
		return table;
	}

	public void ExecuteNonQuery(string query)
	{
		using (SqliteConnection connection = new SqliteConnection(connectionString))
		{
			connection.Open();
			using (SqliteCommand command = connection.CreateCommand())
			{
				command.CommandText = query;
				command.ExecuteNonQuery();
			}
		}
	}
}
