using System;
using System.Data;
using System.Text.RegularExpressions;

using Aoc;

namespace Solvelin.Ace.UI
{
	#region Branch

	public class Branch
	{
		#region Construction

		internal Branch(int code, string name)
		{
			m_Code = code;
			m_Name = name;
		}

		#endregion

		#region Properties

		/// <summary> Branch code </summary>
		public int Code
		{
			get
			{
				return m_Code;
			}
		}
		private int m_Code;

		/// <summary> Branch name </summary>
		public string Name
		{
			get
			{
				return m_Name;
			}
		}
		private string m_Name;

		#endregion

		#region Operators

		/// <summary>
		/// Two branches are equal when their codes match; names are not compared. Two null
		/// references are equal.
		/// </summary>
		public static bool operator == (Branch a, Branch b)
		{
			if (Object.ReferenceEquals(a, b))
				return true;

			if (((object) a == null) || ((object) b == null))
				return false;

			return a.Code == b.Code;
		}

		public static bool operator != (Branch a, Branch b)
		{
			return !(a == b);
		}

		#endregion

		#region Methods

		public override string ToString()
		{
			return Name;
		}

		#endregion

		#region Overrides

		public override bool Equals(object obj)
		{
			return this == (obj as Branch);
		}

		public override int GetHashCode()
		{
			return Code.GetHashCode();
		}

		#endregion

	}

	#endregion

	#region CompanyDictionary

	class CompanyDictionary : System.Collections.Generic.Dictionary<int, Company>
	{

	}

	#endregion

	#region CompanyList

	/// <summary> A strongly typed list of <see cref="Company"/> objects </summary>
	public class CompanyList : System.Collections.Generic.List<Company>
	{
	}

	#endregion

	#region CompaniesManager

	/// <summary>
	/// Manage the list of available corporations and performs search
	/// </summary>
	public class CompaniesManager : ISADataProviderListener
	{
		#region Construction (singleton pattern)

		/// <summary>
		/// Gets the Instance of the corporations manager (Singleton)
		/// </summary>
		public static CompaniesManager Instance
		{
			// Double-checked lazy creation. The constructor registers the instance as a
			// data-provider listener, so only one instance may ever exist.
			get
			{
				if (m_Instance == null)
				{
					lock (m_SyncLockObject)
					{
						if (m_Instance == null)
							m_Instance = new CompaniesManager();
					}
				}
				return m_Instance;
			}
		}
		private static CompaniesManager m_Instance;
		private static object m_SyncLockObject = new Object();

		/// <summary> Initialize a new instance of CompaniesManager </summary>
		private CompaniesManager()
		{
			InitCompanies();
			SADataProvider.Instance.AddListener(this);
		}

		#endregion

		#region ISADataProviderListener Members

		public void SAProviderDataChanged()
		{
		}

		/// <summary>
		/// Rebuilds the dictionary after the provider finishes loading; before that, InitCompanies
		/// leaves it empty.
		/// </summary>
		public void SAProviderFinishInitialize()
		{
			InitCompanies();
		}

		#endregion

		#region Public methods

		private bool InitCompanies()
		{
			// A new dictionary is made on every call, so readers either see the previous complete
			// set or the new one.
			m_Companies = new CompanyDictionary();

			if (!SADataProvider.Instance.Initialized)
				return false;
			
			foreach(DataRow dr in SADataProvider.Instance.CompaniesTable.Rows)
			{
				int	id = Convert.ToInt32(dr["ID"]);
				string	name = Convert.ToString(dr["Name"]);
				string	fullName = Convert.ToString(dr["FullName"]);

				Company company = new Company(id, name, fullName);

				// Add throws on a repeated ID in the companies table.
				m_Companies.Add(company.CompanyId, company);
			}

			return true;
		}

		/// <summary>
		/// Returns a Corporation by CorporationID value from the core, or
		/// null if there is no corporation matching this ID
		/// </summary>
		/// 
		/// <param name="companyId">The unique Corporation ID</param>
		/// <returns>The corporation, or null if there is no matching one</returns>
		public Company GetCompanyById(int companyId)
		{
			if (!m_Companies.ContainsKey(companyId))
				return null;

			return m_Companies[companyId];
		}

		/// <summary>
		/// Search for a corporation according to the supplied pattern
		/// </summary>
		/// 
		/// <param name="searchPattern">The search pattern</param>
		/// <param name="searchOptions">Options for refine the search</param>
		/// <returns>The list of corporation the match the search</returns>
		public CompanyList Search(string searchPattern, CompanySearchOptions searchOptions)
		{
			// searchPattern is a regular expression, so an invalid pattern throws
			// ArgumentException from the Regex constructor.
			CompanyList results = new CompanyList();

			Regex regEx;
			if ((searchOptions & CompanySearchOptions.CaseSensitive) != 0)
				regEx = new Regex(searchPattern, RegexOptions.Compiled);
			else
				regEx = new Regex(searchPattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);

			bool searchName = 
				((searchOptions & CompanySearchOptions.SearchName) != 0);

			// Both flags read SearchName, so full-name matching follows the same option as name
			// matching.
			bool searchFullName =
				((searchOptions & CompanySearchOptions.SearchName) != 0);

			foreach (Company corp in m_Companies.Values)
			{
				// A company that matches both fields is added only once.
				if (searchName && regEx.Match(corp.Name).Success)
					results.Add(corp);
				else if (searchFullName && regEx.Match(corp.FullName).Success)
					results.Add(corp);
			}

			return results;
		}

		#endregion

		#region Private members

		CompanyDictionary m_Companies;

		#endregion
	}

	#endregion
}
