/*
 * Runs a query through the core client and turns its string records into a typed DataTable.
 * Execute starts a background thread running ExecuteQuery, which loads the field info first (kept
 * after a successful load), then runs the query, then calls BuildTable. BuildTable gives each
 * column a type from the field info and converts each string value to that type. Each outcome,
 * whether an info failure, a query error, a build failure or success, is stored in DataTable and
 * Error and passed to DataReceived when a client was given. The static helpers run the same path
 * synchronously with no callback, or fetch a single scalar.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Threading;
using Aoc.Core;
using Aoc.CoreClient;

namespace Solvelin.Ace.UI
{
	#region AocDayQueryClient

	public class AocDayQueryClient
	{
		#region construction

		public AocDayQueryClient(string query, IAocDayQueryClient client)
		{
			Query = query;
			m_Client = client;

			// Error stays "not ready" until a run replaces it; an empty string marks a successful
			// build.
			this.Error = "not ready";
		}

		#endregion
		#region properties

		public string Query
		{
			get;
			private set;
		}

		public DataTable DataTable
		{
			get;
			private set;
		}

		public string Error
		{
			get;
			private set;
		}

		private IAocDayQueryClient		m_Client;
		/// <summary>
		/// Kept between runs, so a successful field-info load is reused and only the query itself
		/// is repeated.
		/// </summary>
		private AocDayQueryInfoResponse m_QueryInfo;
		private AocDayResponse			m_Response;

		#endregion

		/// <summary>
		/// Returns at once; DataTable, Error and the DataReceived callback are all set or called on
		/// the new thread, not the caller's.
		/// </summary>
		public void Execute()
		{
			Thread t = new Thread(new ThreadStart(this.ExecuteQuery));
			t.Name = "AocDayQueryClient";
			t.Start();
		}

		/// <summary>
		/// A failed info response stays stored but makes this false, so the next run fetches the
		/// info again.
		/// </summary>
		private bool IsQueryInfo
		{
			get
			{
				return m_QueryInfo != null && string.IsNullOrEmpty(m_QueryInfo.Error);
			}
		}
		private void ExecuteQuery()
		{
			// Cleared before any call so readers never see the previous run's table during a new
			// run.
			DataTable = null;
			Error = "not ready";

			if (!IsQueryInfo)
			{
				m_QueryInfo = CoreClient.Instance.AocDayQueryInfo(Query);
				if (!IsQueryInfo)
				{
					Error = m_QueryInfo != null && !string.IsNullOrEmpty(m_QueryInfo.Error)
										? m_QueryInfo.Error
										: "fail to load query fields info";
					if (m_Client != null)
						m_Client.DataReceived(null, Error);
					return;
				}
			}

			m_Response = CoreClient.Instance.AocDayQuery(Query, null);
			
			if (!string.IsNullOrEmpty(m_Response.Error))
			{
				Error = m_Response.Error;
				if (m_Client != null)
						m_Client.DataReceived(null, Error);
				return;
			}

			BuildTable();
		}

		private void BuildTable()
		{
			try
			{
				Trace.Assert(m_QueryInfo.FieldInfoList.Length == m_Response.Fields.Length);

				DataTable dt = new DataTable();

				for (int i = 0; i < m_QueryInfo.FieldInfoList.Length; i++)
				{
					AocDayFieldInfo fi = m_QueryInfo.FieldInfoList[i];
					dt.Columns.Add(fi.Name, Type.GetType(fi.Type));
				}

				for (int i = 0; i < m_Response.Records.Count; i++)
				{
					string[] sa = m_Response.Records[i];
					DataRow row = dt.NewRow();

					// Values are matched to field info by position j, so a record with more values
					// than field infos throws, and the outer catch reports the build failure.
					for (int j = 0; j < sa.Length; j++)
					{
						AocDayFieldInfo fi = m_QueryInfo.FieldInfoList[j];
						string	s				= sa[j];
						object	oFieldVal		= DBNull.Value;
						Type	columnDataType	= Type.GetType(fi.Type);
						if (columnDataType == typeof(string))
							oFieldVal = s;
						else
						{
							if (!string.IsNullOrEmpty(s))
							{
								try
								{
									// A value that cannot be converted is stored as DBNull.
									// An empty string stays DBNull for non-string columns.
									oFieldVal = Convert.ChangeType(sa[j], columnDataType);
								}
								catch
								{
									oFieldVal = DBNull.Value;
								}
							}
						}
						row[fi.Name] = oFieldVal;
					}

					dt.Rows.Add(row);
				}

				Error = string.Empty;
				DataTable = dt;

				if (m_Client != null)
					m_Client.DataReceived(DataTable, Error);
			}
			catch
			{
				// A build failure sets Error and reports it to the client callback.
				Error = "fail to build AocDay table";
				DataTable = null;
				if (m_Client != null)
					m_Client.DataReceived(null, Error);
			}
		}

		/// <summary>
		/// Runs on the caller's thread with no client, so nothing is called back; on failure the
		/// result is null and err holds the message.
		/// </summary>
		public static DataTable ExecuteQuery(string query, out string err)
		{
			AocDayQueryClient client = new AocDayQueryClient(query, null);
			client.ExecuteQuery();
			err = client.Error;
			return client.DataTable;
		}

		/// <summary>
		/// err is empty on success; when the response carries an error the result is null.
		/// </summary>
		public static object ExecuteScalar(string query, out string err)
		{
			err = string.Empty;
			AocDayScalarResponse response = CoreClient.Instance.AocDayScalar(query);
			if (!string.IsNullOrEmpty(response.Error))
			{
				err = response.Error;
				return null;
			}

			return response.value;
		}
	}
	#endregion
}
