// Stands in for the "AocDay" SQL database behind the market-data core (ops day.query / day.info / day.scalar):
// runs the SQL the program sends, unchanged, on an in-memory SQLite database (Mono.Data.Sqlite over libsqlite3)
// built at Open from data/dayschema.sql (tables Client_Acompany, Client_Acompcat, client_aqtrindx, view vClient_abaln).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Mono.Data.Sqlite;

namespace Stubs.CoreServer.DayDb
{
	public class DayResult
	{
		public string Error;
		public string[] Fields;
		/// <summary>CLR type names: System.Int32, System.Double, System.DateTime, System.String.</summary>
		public string[] Types;
		/// <summary>Invariant-culture strings, "" for NULL; dates "yyyy-MM-dd HH:mm:ss".</summary>
		public List<string[]> Records;
	}

	public static class DayDatabase
	{
		static SqliteConnection s_Conn;
		static readonly object s_Lock = new object();

		/// <summary>Builds the database from dataFolder/dayschema.sql, then makes it read-only.</summary>
		public static void Open(string dataFolder)
		{
			lock (s_Lock)
			{
				if (s_Conn != null)
					s_Conn.Dispose();
				s_Conn = new SqliteConnection("Data Source=:memory:");
				s_Conn.Open();
				using (SqliteCommand cmd = s_Conn.CreateCommand())
				{
					cmd.CommandText = File.ReadAllText(Path.Combine(dataFolder, "dayschema.sql"));
					cmd.ExecuteNonQuery();
					cmd.CommandText = "PRAGMA query_only = ON";
					cmd.ExecuteNonQuery();
				}
			}
		}

		public static DayResult Query(string sql)
		{
			DayResult res = new DayResult { Records = new List<string[]>() };
			lock (s_Lock)
			{
				try
				{
					if (s_Conn == null)
						throw new InvalidOperationException("day database is not open");
					using (SqliteCommand cmd = s_Conn.CreateCommand())
					{
						cmd.CommandText = sql;
						using (SqliteDataReader r = cmd.ExecuteReader())
						{
							int n = r.FieldCount;
							res.Fields = new string[n];
							res.Types = new string[n];
							for (int i = 0; i < n; i++)
							{
								res.Fields[i] = r.GetName(i);
								res.Types[i] = TypeOfDecl(r.GetDataTypeName(i));
							}
							while (r.Read())
							{
								string[] rec = new string[n];
								for (int i = 0; i < n; i++)
								{
									object v = r.GetValue(i);
									if (res.Types[i] == null && !(v is DBNull))
										res.Types[i] = TypeOfValue(v);
									rec[i] = Format(v);
								}
								res.Records.Add(rec);
							}
							for (int i = 0; i < n; i++)
								if (res.Types[i] == null)
									res.Types[i] = "System.String";
						}
					}
				}
				catch (Exception ex)
				{
					res.Error = ex.Message;
					res.Fields = new string[0];
					res.Types = new string[0];
					res.Records.Clear();
				}
			}
			return res;
		}

		/// <summary>Declared column type to CLR type name; null when the column is an expression (no declared type).</summary>
		static string TypeOfDecl(string decl)
		{
			decl = (decl ?? "").ToUpperInvariant();
			if (decl == "")
				return null;
			if (decl.Contains("INT"))
				return "System.Int32";
			if (decl.Contains("DATE") || decl.Contains("TIME"))
				return "System.DateTime";
			if (decl.Contains("REAL") || decl.Contains("DOUB") || decl.Contains("FLOA") || decl.Contains("NUM"))
				return "System.Double";
			return "System.String";
		}

		static string TypeOfValue(object v)
		{
			if (v is long || v is int)
				return "System.Int32";
			if (v is double || v is float || v is decimal)
				return "System.Double";
			if (v is DateTime)
				return "System.DateTime";
			return "System.String";
		}

		static string Format(object v)
		{
			if (v is DBNull)
				return "";
			if (v is DateTime)
				return ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			if (v is double)
				return ((double)v).ToString("R", CultureInfo.InvariantCulture);
			return Convert.ToString(v, CultureInfo.InvariantCulture);
		}
	}
}
