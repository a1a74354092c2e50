using System;

using Aoc;

namespace Solvelin.Ace.UI
{
	/// <summary>
	/// Holds information about a corporation
	/// </summary>
	[SaveAsElement]
	public class Company : Solvelin.Ace.MziObject
	{
		#region Construction

		/// <summary> Private default constructor needed for serialization </summary>
		private Company()
		{
		}

		/// <summary> Initialize a new instance of Corporation </summary>
		/// 
		/// <param name="companyId">The unique Corporation ID</param>
		public Company(int companyId)
		{
			// Goes through the property setter, so the ID is checked and the names and branch are
			// loaded from the provider.
			CompanyId = companyId;
		}

		/// <summary> Initialize a new instance of Corporation </summary>
		public Company(int companyId, string name, string fullName)
		{
			m_CompanyId = companyId;
			m_Name = name;
			m_FullName = fullName;
			m_Branch = SADataProvider.Instance.GetBranch(m_CompanyId);
		}

		/// <summary> Copy </summary>
		public Company Copy()
		{
			// Only the ID is copied; the names and branch are looked up again from the provider.
			return new Company(CompanyId);
		}

		#endregion

		#region Properties

		[Saveable]
		public int CompanyId
		{
			get
			{
				return m_CompanyId;
			}
			set
			{
				// Before the provider is initialized any ID is accepted; after that, an ID the
				// provider does not know is ignored and the old value stays. An unchanged ID skips
				// the refresh.
				if (m_CompanyId == value || 
					(SADataProvider.Instance.Initialized) && 
					!SADataProvider.Instance.IsValidCompanyId(value))
					return;

				m_CompanyId = value;

				RefreshData();
			}
		}
		private int m_CompanyId = -1;

		/// <summary> Sa code for corporation </summary>
		public string Name
		{
			get
			{
				return m_Name;
			}
		}
		private string m_Name;

		/// <summary> Full name of corporation </summary>
		public string FullName
		{
			get
			{
				return m_FullName;
			}
		}
		private string m_FullName;

		/// <summary> Branch name of the corporation </summary>
		public Branch Branch
		{
			get
			{
				return m_Branch;
			}
		}
		private Branch m_Branch;

		#endregion

		#region Public methods

		public void RefreshData()
		{
			m_Name = SADataProvider.Instance.GetCompanyName(m_CompanyId);
			m_FullName = SADataProvider.Instance.GetCompanyFullName(m_CompanyId);
			m_Branch = SADataProvider.Instance.GetBranch(m_CompanyId);
		}

		#endregion

		#region Operators

		/// <summary>
		/// Companies are equal by CompanyId alone; this must stay in line with GetHashCode.
		/// </summary>
		public static bool operator == (Company a, Company b)
		{
			if (Object.ReferenceEquals(a, b))
				return true;

			if (((object) a == null) || ((object) b == null))
				return false;

			return a.CompanyId == b.CompanyId;
		}

		public static bool operator != (Company a, Company b)
		{
			return !(a == b);
		}

		#endregion

		#region Overrides

		public override string ToString()
		{
			return Name;
		}

		public override bool Equals(object obj)
		{
			return this == (obj as Company);
		}

		public override int GetHashCode()
		{
			return CompanyId.GetHashCode();
		}

		#endregion
	}

	#region CorporationLinkControlAttribute

	[AttributeUsage(AttributeTargets.Class)]
	public class CorporationLinkControlAttribute : Attribute
	{
		public CorporationLinkControlAttribute()
		{
		}
	}

	#endregion
}
