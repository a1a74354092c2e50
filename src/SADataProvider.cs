/*
 * Holds one shared provider that loads a company list, branch codes and quarter index rows from a
 * remote query client on a background thread, then serves per-company balance tables on demand,
 * caching each, plus report sections built from them. On creation the instance registers with the
 * core client. ProcessResult watches the package number in incoming messages, and OnConnected
 * fires on connection; both can call Refresh, which drops the caches and reruns initialization.
 * Listeners get a finish callback and then a data-changed callback after every initialization run.
 * Until Initialized is true, which needs a non-empty company list, the lookups return null, -1,
 * empty or default values.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Threading;

using Aoc.CoreClient;
using Aoc;
using System.Xml.Linq;

namespace Solvelin.Ace.UI
{
    public class SADataProvider : ICoreInfoUser, ICoreClientBase
    {
        /// <summary>
        /// GetCompanyBalanceTable fills {0} with the company ID through string.Format. Rows come
        /// newest quarter first, so every Rows[0] read below uses the latest quarter. The trailing
        /// * also returns every view column under its own name, which is how Comp_kind, Currency,
        /// Date_CPI and Date_balance are reached.
        /// </summary>
        private const string BalQuery = @"SELECT cash as Unrealiazed_insurance, securities_and_cash as Delayed_deffers_expenses, liquidty as Affiliate_investing, inventory as Reinsurance_asset, customer as Current_tax_asset, receivable as Receivable_and_debt, invest_subsid as Contract_for_financing, curr_asset_other as Curr_trade_asset, equip_net as Insurance_stock, real_estate as Other_invest_other, fixed_asset_other as Total_invest_other, invest_secur as Cash_depend_yield, invest_other as Other_cash,* FROM vClient_abaln WHERE ID = {0} ORDER BY Qtr DESC";

        /// <summary>
        /// Keyed by quarter date and rebuilt from scratch by each CacheQuarterLinkAssets run; read
        /// through the private QuarterLinkAssets property.
        /// </summary>
        Dictionary<DateTime, QuarterLinkAssets> m_QuarterLinkAssets;

        int m_SysLastQuarter;
        DataTable m_CompaniesListTable;
        /// <summary>
        /// Filled lazily, one table per company ID. Refresh swaps in a new dictionary instead of
        /// clearing this one, and GetCompanyBalanceTable locks whichever instance it read on entry.
        /// </summary>
        Dictionary<int, DataTable> m_CompanyBalancesTables = new Dictionary<int, DataTable>();
        /// <summary>
        /// Called in the order added, on whatever thread runs initialization, with no lock around
        /// the list.
        /// </summary>
        List<ISADataProviderListener> m_Listeners = new List<ISADataProviderListener>();

        /// <summary>
        /// Created under m_SyncLock by GetInstance and reached through the Instance property.
        /// </summary>
        private static SADataProvider m_Instance = null;
        private static Object m_SyncLock = new Object();
        /// <summary>
        /// Zero means no package number seen yet, so ProcessResult only records the first number
        /// and does not refresh.
        /// </summary>
        private int m_LastPackage;

        public string LastValue
        {
            set;
            get;
        }
        public bool Initialized
        {
            private set;
            get;
        }

        /// <summary>
        /// Starts the background load straight away, so Initialized stays false until that thread
        /// completes.
        /// </summary>
        protected SADataProvider()
        {
            Initialized = false;
            StartInitialize();
        }

        /// <summary>
        /// Double-checked locking: the second null test stops two threads that both passed the
        /// first test from each building and registering an instance. Registration happens once,
        /// after the constructor has already started the init thread.
        /// </summary>
        protected static SADataProvider GetInstance()
        {
            if (m_Instance == null)
            {
                lock (m_SyncLock)
                {
                    if (m_Instance == null)
                    {
                        m_Instance = new SADataProvider();
                        CoreClient.Instance.RegisterCoreClientUser(m_Instance);
                    }
                }
            }
            return m_Instance;
        }

        /// <summary>
        /// Each call starts a new named thread and returns at once; callers learn of completion
        /// only through listener callbacks.
        /// </summary>
        public void StartInitialize()
        {
            Thread t = new Thread(InitializeData) { Name = "SAProvider Init" };
            t.Start();
        }

        /// <summary>
        /// If the client is not connected, this returns without notifying anyone, leaving
        /// Initialized false; a later OnConnected runs Refresh, which tries again.
        /// </summary>
        private void InitializeData()
        {
            if (CoreClient.Instance.GetConnectionStatus() != ConnectionStatus.Connected)
            {
                return;
            }
            // Issuer is the alias that GetCompanyId filters on; rows are sorted by Name, which
            // decides which company that method returns first.
            m_CompaniesListTable = LoadTable("SELECT ID, Name, FullName, Anaf, IDbursa as Issuer FROM Client_Acompany ORDER BY Name");
            if (m_CompaniesListTable != null)
            {
                // Sets ID as the primary key of the company table, which the "ID = n" Select
                // filters below run against.
                m_CompaniesListTable.PrimaryKey = new DataColumn[] { m_CompaniesListTable.Columns["ID"] };
            }

            DataTable branches = LoadTable("SELECT * FROM Client_Acompcat");
            if (branches != null)
            {
                branches.PrimaryKey = new DataColumn[] { branches.Columns["Code"] };

                // A fresh dictionary is built only when the branch query returns a table; if it
                // returns null, the previous m_Branches, possibly null, stays in place.
                m_Branches = new BranchDictionary();
                foreach (DataRow row in branches.Rows)
                {
                    // Convert.ToInt32 needs a numeric Code; a DBNull value throws here.
                    int code = Convert.ToInt32(row["Code"]);
                    string anaf = Convert.ToString(row["Anaf"]);
                    m_Branches.Add(code, new Branch(code, anaf));
                }
            }
            CacheQuarterLinkAssets();
            // A company query that returns no rows leaves the provider uninitialized even though
            // the branch and quarter data were loaded.
            Initialized = (m_CompaniesListTable != null) && (m_CompaniesListTable.Rows.Count > 0);
            // Runs even when loading failed, so listeners must check Initialized themselves.
            OnFinishInintialize();
        }

        /// <summary>
        /// Null and duplicate listeners are ignored, so each listener is notified at most once per
        /// event.
        /// </summary>
        public void AddListener(ISADataProviderListener listener)
        {
            if (listener == null || m_Listeners.Contains(listener))
            {
                return;
            }
            m_Listeners.Add(listener);
        }

        public void RemoveListener(ISADataProviderListener listener)
        {
            if (listener == null || !m_Listeners.Contains(listener))
            {
                return;
            }
            m_Listeners.Remove(listener);
        }

        private void OnDBChanged()
        {
            for (int i = 0; i < m_Listeners.Count; ++i)
            {
                m_Listeners[i].SAProviderDataChanged();
            }
        }

        #region Implementation of ICoreAdvisor

        #region Implemenetation of ICoreClientBase
        /// <summary>
        /// Handles a message from the CoreClient
        /// </summary>
        /// <param name="elm"></param>
        public void ProcessResult(XElement elm)
        {
            if (elm == null)
                return;
            try
            {
                // Messages without an AocDay child or its LastPackage attribute are ignored, as
                // are values that do not parse as int.
                var aocDay = elm.Element("AocDay");

                if (aocDay == null)
                    return;

                var pkgAttr = aocDay.Attribute("LastPackage");
                if (pkgAttr == null)
                    return;

                int package = 0;
                // Example: with m_LastPackage at 0, package 17 is only recorded; a later 18
                // triggers Refresh; a repeated 18 or a lower 16 does nothing.
                if (int.TryParse(pkgAttr.Value, out package) == true)
                {
                    if (package > m_LastPackage)
                    {
                        bool needRefresh = m_LastPackage != 0;
                        Logger.WriteInfo("SADataProvider - db was updated (last pkg {0}) - need refresh={1}", package, needRefresh);
                        m_LastPackage = package;
                        if (needRefresh == false)
                            return;

                        // Collect and refresh the info from remote Aoc.Day
                        Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one thrown by Refresh, is logged and swallowed so
                // message handling carries on.
                Logger.WriteException(ex);
            }
        }


        /// <summary>
        /// Every connection event reloads everything; this also covers a constructor that ran while
        /// the client was still disconnected.
        /// </summary>
        public void OnConnected()
        {
            Refresh();
        }


        public void OnPermissions()
        {
        }
        #endregion

        /// <summary>
        /// Initialized is cleared before the new load starts, so lookups return their default
        /// values until the background thread completes. Branches and quarter data are replaced by
        /// InitializeData rather than cleared here.
        /// </summary>
        private void Refresh()
        {
            Logger.WriteVerbose("Refreshing Super-Analyst Data provider");
            // invalidate all the DataTables
            Initialized = false;
            m_CompaniesListTable = null;
            m_CompanyBalancesTables = new Dictionary<int, DataTable>();
            StartInitialize();
        }


        /// <summary>
        /// Every listener gets SAProviderFinishInitialize before any listener gets
        /// SAProviderDataChanged.
        /// </summary>
        private void OnFinishInintialize()
        {
            for (int i = 0; i < m_Listeners.Count; ++i)
            {
                m_Listeners[i].SAProviderFinishInitialize();
            }
            OnDBChanged();
        }

        /// <summary>
        /// The dictionary is replaced before the query runs, so a failed query leaves it empty. A
        /// row is skipped when any of its five fields fails to parse.
        /// </summary>
        private void CacheQuarterLinkAssets()
        {
            m_QuarterLinkAssets = new Dictionary<DateTime, QuarterLinkAssets>();
            DataTable table = LoadTable("SELECT * FROM client_aqtrindx");
            if (table == null)
                return;
            QuarterLinkAssets qinfo = new QuarterLinkAssets();
            try
            {
                DateTime qtrDate;
                foreach (DataRow row in table.Rows)
                {
                    // The && chain stops at the first failed parse, so later fields of a rejected
                    // row are not read.
                    if
                    (
                        double.TryParse(row["CAD_rate"].ToString(), out qinfo.CADRate) && double.TryParse(row["Cpi"].ToString(), out qinfo.Cpi) && double.TryParse(row["Dollar_rate"].ToString(), out qinfo.DollarRate)
                        && int.TryParse(row["Qtr"].ToString(), out qinfo.Quarter)
                        && DateTimeParser.TryParseExact(row["Qtr_date"].ToString(), out qtrDate)
                    )
                    {
                        // Trace.Assert is compiled whenever TRACE is defined, unlike Debug.Assert.
                        // If the assert passes anyway, Add throws on a duplicate date; the catch
                        // below logs it, and the remaining rows and SysLastQuarter are skipped.
                        System.Diagnostics.Trace.Assert(!QuarterLinkAssets.ContainsKey(qtrDate));
                        QuarterLinkAssets.Add(qtrDate, qinfo);
                    }
                }
                int last;
                // Takes Qtr from the last row in the order the query returned it. An empty table
                // makes the index -1, which throws and is caught below.
                if (int.TryParse(table.Rows[table.Rows.Count - 1]["Qtr"].ToString(), out last))
                {
                    SysLastQuarter = last;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, "SADataProvider: fail to get CacheQuarterLinkAssets");
            }
        }
        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a date that was skipped or not
        /// loaded, including any call before initialization.
        /// </summary>
        public QuarterLinkAssets GetQuarterLinkAssets(DateTime qtrDate)
        {
            return QuarterLinkAssets[qtrDate];
        }


        /// <summary>
        /// Holds the dictionary's lock for the whole remote query, so concurrent callers for any
        /// company wait. Example: the first call for company 12 loads and caches it, and later
        /// calls return the cached table. A null result is not cached, so the next call queries
        /// again.
        /// </summary>
        private DataTable GetCompanyBalanceTable(int companyId)
        {
            Dictionary<int, DataTable> tables = m_CompanyBalancesTables;
            lock (tables)
            {
                if (!IsValidCompanyId(companyId))
                {
                    return null;
                }
                if (tables.ContainsKey(companyId))
                {
                    return tables[companyId];
                }
                Logger.WriteLine("SADataProvider.GetCompanyBalanceTable() - start");
                DataTable balTable = LoadTable(string.Format(BalQuery, companyId));
                if (balTable == null)
                {
                    Logger.WriteError("SADataProvider.GetCompanyBalanceTable() - returned null for {0}", companyId);
                    return null;
                }
                tables.Add(companyId, balTable);
                Logger.WriteLine("SADataProvider.GetCompanyBalanceTable() - end");
                return balTable;
            }
        }

        /// <summary>
        /// The error text is discarded; callers see only a null table.
        /// </summary>
        private DataTable LoadTable(string selectStatement)
        {
            string error;
            return AocDayQueryClient.ExecuteQuery(selectStatement, out error);
        }

        /// <summary>
        /// An unknown company gives an empty list, while a known company whose balance table is
        /// null or empty gives null; callers must handle both results.
        /// </summary>
        public List<ReportSection> GetAvailableReportSections(int companyId)
        {
            if (!IsValidCompanyId(companyId))
            {
                return new List<ReportSection>();
            }
            DataTable balTable = GetCompanyBalanceTable(companyId);
            // Debug.Assert is compiled only when DEBUG is defined; the check below covers the
            // other builds.
            System.Diagnostics.Debug.Assert(balTable != null && balTable.Rows.Count > 0);
            if (balTable == null || balTable.Rows.Count == 0)
            {
                return null;
            }

            List<ReportSection> sections = RepBuilder.GetAvailableReportSections(balTable);
            return sections;
        }



        /// <summary>
        /// Get the Report kind for the input company Id
        /// </summary>
        /// <param name="companyId"></param>
        /// <returns></returns>
        public ReportKind GetReportKind(int companyId)
        {
            if (!IsValidCompanyId(companyId))
            {
                return ReportKind.Undefined;
            }
            DataTable balTable = GetCompanyBalanceTable(companyId);
            System.Diagnostics.Debug.Assert(balTable != null && balTable.Rows.Count > 0);
            if (balTable == null || balTable.Rows.Count == 0)
            {
                return ReportKind.Undefined;
            }
            ReportKind reportKind;
            try
            {
                // char.Parse needs exactly one character, so an empty or longer Comp_kind throws
                // and the catch returns Undefined.
                reportKind = SaConvert.ToReportKind(char.Parse(balTable.Rows[0]["Comp_kind"].ToString()));
            }
            catch
            {
                reportKind = ReportKind.Undefined;
                Logger.WriteError("SADataProvider: fail to parse ReportKind value");
            }
            return reportKind;
        }

        public DataTable GetReportSection(int companyId, ReportSection repSection, PeriodKind reportKind)
        {
            if (!IsValidCompanyId(companyId))
            {
                return null;
            }
            // For Ratios, the period calculation runs on the quarter-sorted copy of the whole
            // balance table, and its results are put into the section. Every other section gets
            // the period calculation applied to itself. PeriodKind values other than CalcQuarter
            // and CalcYearly leave the data unchanged.
            DataTable balTable = GetCompanyBalanceTable(companyId);
            if (balTable == null)
            {
                return null;
            }
            DataTable section = RepBuilder.GetReportSection(repSection, balTable);
            if (repSection == ReportSection.Ratios)
            {
                Dictionary<string, int> qtrCompRowsIndices;
                // The out dictionary records where each quarter's rows sit in the sorted table;
                // FillRatiosValues uses it for lookups.
                DataTable sortTable = RepBuilder.GetQuartesCompBalTable(balTable, out qtrCompRowsIndices);
                if (reportKind == PeriodKind.CalcQuarter)
                {
                    sortTable = RepBuilder.CalcQuarterdata(sortTable);
                }
                else if (reportKind == PeriodKind.CalcYearly)
                {
                    sortTable = RepBuilder.Calc4Quartersdata(sortTable);
                }
                section = RepBuilder.FillRatiosValues(section, sortTable, qtrCompRowsIndices, reportKind);
                return section;
            }
            if (reportKind == PeriodKind.CalcQuarter)
            {
                section = RepBuilder.CalcQuarterdata(section);
            }
            else if (reportKind == PeriodKind.CalcYearly)
            {
                section = RepBuilder.Calc4Quartersdata(section);
            }
            return section;
        }

        /// <summary>
        /// Get the Report currency for the input company ID
        /// </summary>
        /// <param name="companyId"></param>
        /// <returns>one of [ "NIS", "USD", "CAD" ]</returns> 
        internal Currency GetReportCurrency(int companyId)
        {
            // Company validation happens inside GetCompanyBalanceTable, so an unknown ID also
            // yields NIS.
            DataTable balTable = GetCompanyBalanceTable(companyId);
            if (balTable == null)
            {
                return Currency.NIS;
            }
            Currency currency;
            try
            {
                // An empty table makes Rows[0] throw, and an unmatched name makes Enum.Parse
                // throw; both end in NIS with a logged error. Enum.Parse is case-sensitive here
                // and also accepts numeric strings.
                currency = (Currency)Enum.Parse(typeof(Currency), balTable.Rows[0]["Currency"].ToString());
            }
            catch
            {
                currency = Currency.NIS;
                Logger.WriteError("SADataProvider: fail to parse ReportCurrency value");
            }
            return currency;
        }

        internal DateTime GetCpiDate(int companyId)
        {
            // DateTime.MinValue is the sentinel for a missing table, an empty table or an
            // unparsable Date_CPI.
            DataTable balTable = GetCompanyBalanceTable(companyId);
            if (balTable == null || balTable.Rows.Count == 0)
            {
                return DateTime.MinValue;
            }
            DateTime cpi;
            if (!DateTimeParser.TryParseExact(balTable.Rows[0]["Date_CPI"].ToString(), out cpi))
            {
                cpi = DateTime.MinValue;
                Logger.WriteError("SADataProvider: fail to parse CpiDate value");
            }
            return cpi;
        }

        internal DateTime GetBalDate(int companyId)
        {
            // Same pattern as GetCpiDate, but reads Date_balance from the newest row.
            DataTable balTable = GetCompanyBalanceTable(companyId);
            if (balTable == null || balTable.Rows.Count == 0)
            {
                return DateTime.MinValue;
            }
            DateTime bal;
            if (!DateTimeParser.TryParseExact(balTable.Rows[0]["Date_balance"].ToString(), out bal))
            {
                bal = DateTime.MinValue;
                Logger.WriteError("SADataProvider: fail to parse BalDate value");
            }
            return bal;
        }

        public string GetCompanyName(int companyId)
        {
            if (!IsValidCompanyId(companyId))
            {
                return null;
            }
            // Builds a DataTable.Select filter from the integer ID, so the expression is always
            // "ID = " followed by digits.
            DataRow[] rows = CompaniesTable.Select(string.Format("ID = {0}", companyId));
            if (rows.Length < 1)
            {
                throw new AceException(string.Format("You have specified a bad company ID: {0}", companyId));
            }
            return rows[0]["Name"].ToString();
        }

        public string GetCompanyFullName(int companyId)
        {
            if (!IsValidCompanyId(companyId))
            {
                return null;
            }
            DataRow[] rows = CompaniesTable.Select(string.Format("ID = {0}", companyId));
            if (rows.Length < 1)
            {
                throw new AceException(string.Format("You have specified a bad company ID: {0}", companyId));
            }
            return rows[0]["FullName"].ToString();
        }

        /// <summary>
        /// Gets the companyId of the first company with the issuerId = input param
        /// </summary>
        /// <param name="issuerId"></param>
        /// <returns>
        /// The companyId found to be related to the issuerId, or -1 if not found any company with the issuerId
        /// </returns>
        public int GetCompanyId(int issuerId)
        {
            // Returns the first company in Name order whose Issuer matches. Returns -1 before
            // initialization, when nothing matches, or when the ID text is not an int.
            if (!Initialized || CompaniesTable == null)
            {
                return -1;
            }
            DataRow[] rows = CompaniesTable.Select(string.Format("Issuer = {0}", issuerId));
            // not foundor bug
            if (rows.Length < 1)
            {
                return -1;
            }
            string sid = rows[0]["ID"].ToString();
            int id;
            if (!int.TryParse(sid, out id))
            {
                return -1;
            }
            return id;
        }

        public Branch GetBranch(int companyId)
        {
            if (!Initialized || CompaniesTable == null)
            {
                return null;
            }

            DataRow[] rows = CompaniesTable.Select(string.Format("ID = {0}", companyId));
            if (rows == null || rows.Length < 1)
            {
                return null;
            }

            // The company's Anaf value is converted to int and used as the key into Branches; a
            // DBNull value throws here.
            int code = Convert.ToInt32(rows[0]["Anaf"]);

            return Branches[code];
        }

        /// <summary>
        /// Every public lookup passes through this check, which is why they all fall back to their
        /// default results while Refresh is reloading.
        /// </summary>
        public bool IsValidCompanyId(int companyId)
        {
            if (!Initialized || CompaniesTable == null)
            {
                return false;
            }
            DataRow[] rows = CompaniesTable.Select(string.Format("ID = {0}", companyId));
            // not foundor bug
            if (rows.Length < 1)
            {
                return false;
            }
            return true;
        }

        private Object ExecuteScalar(string query)
        {
            string error;
            // The error text is discarded, as in LoadTable.
            Object values = AocDayQueryClient.ExecuteScalar(query, out error);
            return values;
        }

        private ReportBuilder m_RepBuilder;
        #endregion




        /// <summary>
        /// The first access constructs the provider and starts its background load.
        /// </summary>
        public static SADataProvider Instance
        {
            get { return GetInstance(); }
        }

        /// <summary>
        /// Created on first access and kept across refreshes, since Refresh does not reset it.
        /// </summary>
        public ReportBuilder RepBuilder
        {
            get
            {
                if (m_RepBuilder == null)
                {
                    m_RepBuilder = new ReportBuilder();
                }
                return m_RepBuilder;
            }
        }

        public DataTable CompaniesTable
        {
            get { return m_CompaniesListTable; }
        }

        /// <summary>
        /// Null until a branch query has succeeded at least once.
        /// </summary>
        public BranchDictionary Branches
        {
            get { return m_Branches; }
        }
        BranchDictionary m_Branches;
        /// <summary>
        /// Set from the last quarter row by CacheQuarterLinkAssets; keeps its previous value when
        /// that parse fails.
        /// </summary>
        public int SysLastQuarter
        {
            get { return m_SysLastQuarter; }
            set { m_SysLastQuarter = value; }
        }

        Dictionary<DateTime, QuarterLinkAssets> QuarterLinkAssets { get { return m_QuarterLinkAssets; } }
    }
}
