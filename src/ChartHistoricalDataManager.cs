/*
 * Loads historical chart data from the core client and keeps it in an EasyChartDataManager,
 * linking the chart's data manager to the core engine. It keeps three dictionaries of history
 * users: the main series per chart item, one dividend user per item, and extra-data users that
 * studies request, keyed by cached dummy items. Adding an item creates and registers a main user
 * for the current DataKind plus a dividend user, while BaseStudyHelper events add and remove
 * extra-data users. When the core client calls OnDataUpdate, the user is routed by kind to a
 * processor that replaces the matching series' points and forwards the update to the listener.
 * Locking m_SqlList guards all three dictionaries, and the dummy-item caches are static, shared by
 * every instance under their own lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aoc.Core;
using Aoc.CoreClient;
using aiefarm;
using FML;

namespace Solvelin.Ace.UI
{
	/// <summary>
	/// מנהל טעינת נתוני הגרף
	/// אחריותו היא לדאוג לקבל את נתוני הגרף הרלבנטיים (פריט, טווח זמנים, סוג נתונים)
	/// מהשרת וכן לקבל עדכונים ממונע הליבה.
	/// ** מקשר בין מנהל הנתונים של EasyChart למנוע הליבה.ליבה **
	/// </summary>
	public class ChartHistoricalDataManager : IChartDataManager , IAocHistUpdatee
	{
		/// <summary>
		/// Holds the drawn points: main series under the real ItemInfo, dividend and extra series
		/// under dummy items from GetDummyItem. It is set to null in Dispose, so nothing that
		/// touches it may run afterwards.
		/// </summary>
		protected EasyChartDataManager m_DataManager;

		/// <summary>
		/// Main series, one user per chart item created with the current DataKind; its keys are
		/// what ItemsList returns.
		/// </summary>
		private Dictionary<ItemInfo, IAocHistUser> m_SqlList;
		/// <summary>
		/// One Dividend-kind user per main item, keyed by the real item; its raw points are spread
		/// onto the main series' dates before being stored under the dividend dummy item.
		/// </summary>
		private Dictionary<ItemInfo, IAocHistUser> m_DivList;
		/// <summary>
		/// Users requested by studies, keyed by a dummy item per item and kind id, so one item can
		/// appear here once for each kind.
		/// </summary>
		private Dictionary<ItemInfo, IAocHistUser> m_ExtraList;
		private bool m_Active;

		private HistSqlDataKind m_DataKind = HistSqlDataKind.Intraday;

		public bool Active
		{
			get { return m_Active; }
			set 
			{
				// m_SqlList is the single lock object for all three dictionaries everywhere in
				// this class.
				using (TimedLock.Lock(m_SqlList))
				{
					// Stored before the loops, and CreateUser copies it into every user created
					// later, so new users match the current state.
					m_Active = value;
					foreach (IAocHistUser user in m_SqlList.Values)
					{
						user.Active = m_Active;
					}
					foreach (IAocHistUser user in m_DivList.Values)
					{
						user.Active = m_Active;
					}
					foreach (IAocHistUser user in m_ExtraList.Values)
					{
						user.Active = m_Active;
					}
				}
			}
		}

		public HistSqlDataKind DataKind
		{
			get { return m_DataKind; }
			set
			{
				// Returning on an unchanged kind avoids tearing down and re-creating every user.
				if (m_DataKind == value)
				{
					return;
				}

				m_DataKind = value;

				// Remove and readd every item

				ItemInfoList list = ItemsList;

				ClearMainItems();

				for (int i = 0; i < list.Count; i++)
				{
					AddItem(list[i]);
				}
			}
		}

		/// <summary>
		/// Only an Intraday main user can report a different RealDataKind; otherwise the manager's
		/// DataKind comes back. For example, with DataKind Intraday and no user for the item, the
		/// result is Intraday.
		/// </summary>
		public HistSqlDataKind GetItemRealDataKind(ItemInfo item)
		{
			HistSqlDataKind rv = DataKind;
			if (rv == HistSqlDataKind.Intraday)
			{
				IAocHistUser user;
				using (TimedLock.Lock(m_SqlList))
				{
					if (m_SqlList.TryGetValue(item, out user)
						&& user.DataKind == HistSqlDataKind.Intraday
						)
					{

						return user.RealDataKind;
					}
				}
			}
			return rv;
		}

		private BaseStudyHelper m_BaseStudyHelper;
		public BaseStudyHelper BaseStudyHelper
		{
			get { return m_BaseStudyHelper; }
			set
			{
				// Returning on the same helper prevents subscribing the handlers twice; the old
				// helper is unsubscribed first so its events no longer reach this instance.
				if (m_BaseStudyHelper == value)
				{
					return;
				}
				if (m_BaseStudyHelper != null)
				{
					m_BaseStudyHelper.AddStudy -= BaseStudyHelper_AddStudy;
					m_BaseStudyHelper.RemoveStudy -= BaseStudyHelper_RemoveStudy;
					m_BaseStudyHelper.TotalRefresh -= m_BaseStudyHelper_TotalRefresh;
				}
				m_BaseStudyHelper = value;
				if (m_BaseStudyHelper != null)
				{
					m_BaseStudyHelper.AddStudy += BaseStudyHelper_AddStudy;
					m_BaseStudyHelper.RemoveStudy += BaseStudyHelper_RemoveStudy;
					m_BaseStudyHelper.TotalRefresh += m_BaseStudyHelper_TotalRefresh;
				}
			}
		}

		ICoreClient m_CoreClient;
		IAocHistUpdatee m_Listener;

		/// <summary>
		/// The listener receives forwarded updates and time-outs and may be null. InitFirst creates
		/// the dictionaries that every locking member uses.
		/// </summary>
		public ChartHistoricalDataManager(ICoreClient client, IAocHistUpdatee listener)
		{
			m_CoreClient = client;
			m_Listener = listener;
			BaseStudyHelper = new BaseStudyHelper();
			InitFirst();
		}

		/// <summary>
		/// הבאת הנתון של יום בודד. אם הוא לא נמצא יוחזר ריק
		/// שים לב! עבור דיבידנדים מתקבלים נתונים כל שבוע, כלומר, אני מוודא שיש דיבידנד בכל יום שלישי ככלל. עבור שאר הימים מתקבל ריק! אז אם רוצים לדעת מה היה בכל יום בנפרד צריך לעשות את זה אחרת
		/// </summary>
		/// <param name="item"></param>
		/// <param name="start"></param>
		/// <param name="end"></param>
		/// <returns></returns>
		public ChartPointInfo GetItemRangeDateDividendInfo(ItemInfo item, DateTime start, DateTime end)
		{
			// Reads the raw dividend list, not the spread one, and assumes it is in ascending time
			// order. With end equal to MinValue it looks for a point at exactly start and returns
			// null once a later point appears. Otherwise it sums the non-NaN Close values in
			// [start, end]. For example, 0.5 on day 1 and 0.7 on day 8 over days 1 to 10 give a
			// point dated day 1 with all four prices 1.2 and volume 0. It returns null when
			// nothing falls in the range.
			if (start == DateTime.MinValue)
			{
				return null;
			}
			IAocHistUser user;
			ChartPointInfoList data;
			// The lock is held only to fetch the list reference; the loop below runs outside it.
			using (TimedLock.Lock(m_SqlList))
			{
				if (!m_DivList.TryGetValue(item, out user))
				{
					return default(ChartPointInfo);
				}
				data = user.List;
			}
			if (data == null)
			{
				return null;
			}

			ChartPointInfo t;
			bool single = (end == DateTime.MinValue);
			double v = double.NaN;
			DateTime startDate = DateTime.MinValue;
			for (int i = 0; i < data.Count; i++)
			{
				t = data[i];
				if (single)
				{
					if (t.Time > start)
					{
						return null;
					}
					else if (t.Time == start)
					{
						v = t.Close;
						startDate = start;
						break;
					}
				}
				else
				{
					if (t.Time > end)
					{
						break;
					}
					if (t.Time >= start && t.Time <= end)
					{
						if (!double.IsNaN(t.Close))
						{
							if (double.IsNaN(v))
							{
								v = 0;
								startDate = t.Time;
							}
							v += t.Close;
						}
					}
				}

			}
			if (double.IsNaN(v))
			{
				return null;
			}

			return new ChartPointInfo(startDate, v, v, v, v, 0);
		}

		/// <summary>
		/// Symbols that the core client can't resolve are ignored; the symbol name is registered
		/// with ItemC before the extra-data user is created.
		/// </summary>
		void BaseStudyHelper_AddStudy(object sender, StudyHelperArgs e)
		{
			if (e.DataKind == HistSqlDataKind.None)
			{
				return;
			}
			ItemInfo item = m_CoreClient.GetItemInfo(e.Symbol);
			if (item == null)
			{
				return;
			}

			ItemC.AddSymbolName(item.Symbol, item.Name);
			AddItemExtraData(item, e.DataKind);
			
		}

		/// <summary>
		/// The user is created for the real item, and the dummy serves only as its key. Points are
		/// not added here; they arrive later through OnDataUpdate and ProcessExtraDataChanged.
		/// </summary>
		private void AddItemExtraData(ItemInfo item, HistSqlDataKind dk)
		{

			// Add it directly using a sql user and not through AddItem
			// nothing else needs to be done

			if (dk == HistSqlDataKind.None)
			{
				return;
			}
			if (item == null)
			{
				return;
			}
			
			string sDk = BaseStudyHelper.HistoricDataKindToId(dk);

			ItemInfo dummy = GetDummyItem(item, sDk);
			using (TimedLock.Lock(m_SqlList))
			{
				// An existing dummy means this item and kind already have a user, so no second one
				// is registered.
				if (m_ExtraList.ContainsKey(dummy))
				{
					return;
				}
				var user = CreateUser(item, dk);
				
				m_ExtraList.Add(dummy, user);
			}
		}

		/// <summary>
		/// Maps the symbol and kind to the same cached dummy that AddStudy used, so the matching
		/// user is found.
		/// </summary>
		void BaseStudyHelper_RemoveStudy(object sender, StudyHelperArgs e)
		{
			if (e.DataKind == HistSqlDataKind.None)
			{
				return;
			}
			ItemInfo item = m_CoreClient.GetItemInfo(e.Symbol);
			if (item == null)
			{
				return;
			}
			string sDk = BaseStudyHelper.HistoricDataKindToId(e.DataKind);

			RemoveExtraDataItem(GetDummyItem(item, sDk));
		}

		/// <summary>
		/// Unregisters the user, drops it from m_ExtraList and removes the dummy series from the
		/// chart. It returns false for null or for a dummy that isn't tracked.
		/// </summary>
		private bool RemoveExtraDataItem(ItemInfo dummy)
		{
			if (dummy == null)
			{
				return false;
			}
			IAocHistUser user;
			using (TimedLock.Lock(m_SqlList))
			{
				if (m_ExtraList.TryGetValue(dummy, out user))
				{
					m_CoreClient.UnRegisterAocHistUser(user);
					m_ExtraList.Remove(dummy);
					m_DataManager.RemoveItem(dummy);
					return true;
				}
			}
			return false;
		}

		private void RemoveExtraDataItems()
		{
			using (TimedLock.Lock(m_SqlList))
			{
				// Keys are copied to an array because RemoveExtraDataItem removes entries from
				// m_ExtraList while the loop runs.
				ItemInfo[] keys = new ItemInfo[m_ExtraList.Keys.Count];
				m_ExtraList.Keys.CopyTo(keys, 0);
				for (int i = 0; i < keys.Length; i++)
				{
					RemoveExtraDataItem(keys[i]);
				}
			}
		}

		/// <summary>
		/// Drops every extra-data user, then rebuilds them from the helper's required symbols and
		/// the kinds each symbol needs; unknown symbols and null kind lists are skipped.
		/// </summary>
		void m_BaseStudyHelper_TotalRefresh(object sender, EventArgs e)
		{
			RemoveExtraDataItems();

			List<string> list = m_BaseStudyHelper.GetRequiredSymbols();
			for (int i = 0; i < list.Count; i++)
			{
				string symbol = list[i];
				ItemInfo item = m_CoreClient.GetItemInfo(symbol);
				if (item != null)
				{
					var dks = m_BaseStudyHelper.GetSymbolRequiredTypes(symbol);
					if (dks != null)
					{
						for (int j = 0; j < dks.Count; j++)
						{
							AddItemExtraData(item, dks[j]);
						}
					}
				}
			}
		}

		private void ProcessExtraDataChanged(IAocHistUser user, ItemInfo item, bool totalUpdate)
		{
			ItemInfo dummy;
			HistSqlDataKind dk = user.RealDataKind;
			using (TimedLock.Lock(m_SqlList))
			{

				// The dummy is derived again from the user's DataKind, so it is the same cached
				// key that AddItemExtraData stored.
				string sDk = BaseStudyHelper.HistoricDataKindToId(user.DataKind);

				dummy = GetDummyItem(item, sDk);
				if (!m_ExtraList.ContainsKey(dummy))
				{
					return;
				}
				// Updates from the item's main user are left to the main series.
				IAocHistUser mainUser;
				if (m_SqlList.TryGetValue(item, out mainUser) && mainUser == user)
				{
					return;
				}
				// The incoming user replaces the stored entry, and the dummy's points are replaced
				// as a whole rather than merged.
				m_ExtraList[dummy] = user;
				m_DataManager.ClearItemPoints(dummy);
				m_DataManager.AddPointsList(dummy, user.List);

			}
			// The listener is called after the lock is released.
			if (m_Listener != null)
			{
				m_Listener.OnDataUpdate(user, totalUpdate);
			}
		}

		private void InitFirst()
		{
			m_DataManager = new EasyChartDataManager();
			m_SqlList = new Dictionary<ItemInfo, IAocHistUser>();
			m_DivList = new Dictionary<ItemInfo, IAocHistUser>();
			m_ExtraList = new Dictionary<ItemInfo, IAocHistUser>();
		}

		public EasyChartDataManager DataManager { get { return m_DataManager; } }

		/// <summary>
		/// Returns a new list built under the lock, so callers can iterate it while the
		/// dictionaries change.
		/// </summary>
		public ItemInfoList ItemsList
		{
			get
			{
				ItemInfoList rv;
				using (TimedLock.Lock(m_SqlList))
				{
					rv = new ItemInfoList();
					foreach (ItemInfo item in m_SqlList.Keys)
					{
						rv.Add(item);
					}
				}
				return rv;
			}
		}

		/// <summary>
		/// Items that are already present are ignored.
		/// </summary>
		public void AddItem(ItemInfo item)
		{
			using (TimedLock.Lock(m_SqlList))
			{
				if (m_SqlList.ContainsKey(item))
				{
					return;
				}
				PerformAddingItem(item);
			}
		}

		/// <summary>
		/// Removes the main user and series, the dividend user and the dividend dummy series.
		/// Extra-data users for the item stay, since studies own them. Returns false when the item
		/// is not a main item.
		/// </summary>
		public bool RemoveItem(ItemInfo item)
		{
			ItemInfo dummy;
			using (TimedLock.Lock(m_SqlList))
			{
				if (!m_SqlList.ContainsKey(item))
				{
					return false;
				}

				// Inform oclient that this item does not require data
				m_CoreClient.UnRegisterAocHistUser(m_SqlList[item]);

				// Remove from list
				m_SqlList.Remove(item);

				// Also remove from underlying manager
				m_DataManager.RemoveItem(item);

				// Remove extra data
				if (m_DivList.ContainsKey(item))
				{
					m_CoreClient.UnRegisterAocHistUser(m_DivList[item]);
					m_DivList.Remove(item);
				}
				dummy = GetDummyItem(item, StudiesManager.DividendStudyName);
				m_DataManager.RemoveItem(dummy);

				return true;
			}
		}

		public void ClearItems() 
		{
			using (TimedLock.Lock(m_SqlList))
			{
				ClearMainItems();
				ClearKindItems(m_ExtraList);
			}
		}

		private void ClearMainItems()
		{
			using (TimedLock.Lock(m_SqlList))
			{
				// Keys are copied first because RemoveItem removes entries from m_SqlList.
				ItemInfo[] items = new ItemInfo[m_SqlList.Count];
				m_SqlList.Keys.CopyTo(items, 0);
				for (int i = 0; i < items.Length; i++)
				{
					RemoveItem(items[i]);
				}
			}
		}

		private void ClearKindItems(Dictionary<ItemInfo, IAocHistUser> list)
		{
			using (TimedLock.Lock(m_SqlList))
			{
				// Entries are only read inside the loop; the dictionary is cleared after the loop
				// ends.
				foreach (ItemInfo item in list.Keys)
				{
					// Inform the oclient it is no longer required
					m_DataManager.RemoveItem(item);
					m_CoreClient.UnRegisterAocHistUser(list[item]);
				}
				list.Clear();
			}
		}

		/// <summary>
		/// Unsubscribes from the helper, clears all points, unregisters every user through
		/// ClearItems and then releases the data manager, in that order, since ClearItems still
		/// needs m_DataManager.
		/// </summary>
		public void Dispose()
		{
			if (m_BaseStudyHelper != null)
			{
				m_BaseStudyHelper.AddStudy -= BaseStudyHelper_AddStudy;
				m_BaseStudyHelper.RemoveStudy -= BaseStudyHelper_RemoveStudy;
				m_BaseStudyHelper.TotalRefresh -= m_BaseStudyHelper_TotalRefresh;

			}
			m_DataManager.ClearAllItemsPoints();
			ClearItems();
			m_DataManager = null;
		}

		#region Event - DataChanged
		public event EventHandler DataChanged;
		#endregion
	
		


		/// <summary>
		/// The stored key is the ItemInfo returned by the core client for the symbol. An unknown or
		/// empty symbol adds nothing; otherwise a main user of the current DataKind is created,
		/// followed by a dividend user.
		/// </summary>
		private void PerformAddingItem(Item item)
		{
			using (TimedLock.Lock(m_SqlList))
			{
				ItemInfo info = m_CoreClient.GetItemInfo(item.Symbol);
				if (info == null || item.Symbol == "")
				{
					return;
				}
				IAocHistUser user = CreateUser(info, DataKind);
				m_SqlList.Add(info, user);
				GetDividend(info);
			}
		}

		/// <summary>
		/// יוצר ומחזיר יוזר
		/// </summary>
		/// <param name="item"></param>
		/// <param name="dk"></param>
		/// <returns></returns>
		private IAocHistUser CreateUser(Item item, HistSqlDataKind dk)
		{
			// The listener and Active are set before the user is registered with the core client.
			IAocHistUser user = m_CoreClient.CreateAocHistUser(item, dk);
			user.m_Listener = this;
			user.Active = Active;
			m_CoreClient.RegisterAocHistUser(user);
			return user;
		}

		private void GetDividend(ItemInfo item)
		{
			using (TimedLock.Lock(m_SqlList))
			{

				// Keeps at most one dividend user per item.
				if (m_DivList.ContainsKey(item))
				{
					return;
				}

				IAocHistUser user = CreateUser(item, HistSqlDataKind.Dividend);

				m_DivList.Add(item, user);
			}
		}




		/// <summary>
		/// Dividend users go to ProcessDividendDataChanged when their item is tracked. Other kinds
		/// update the main series only when they match the current DataKind, so users left from an
		/// earlier kind are ignored. The extra-data check runs separately afterwards, so a single
		/// update can refresh both a main series and an extra series. Each lookup releases the lock
		/// before calling a processor, which takes it again.
		/// </summary>
		public void OnDataUpdate(IAocHistUser user, bool totalUpdate)
		{
			// Which kind of user is this?
			ItemInfo item = m_CoreClient.GetItemInfo(user.Item.Symbol);
			if (item == null)
			{
				return;
			}
			bool sqlContainsItem = false;
			if (user.DataKind == HistSqlDataKind.Dividend)
			{
				using (TimedLock.Lock(m_SqlList))
				{
					sqlContainsItem = m_DivList.ContainsKey(item);
				}
				if (sqlContainsItem)
				{
					ProcessDividendDataChanged(user, item, totalUpdate);
				}
			}
			else 
			{
				using (TimedLock.Lock(m_SqlList))
				{
					sqlContainsItem = m_SqlList.ContainsKey(item);
				}
				if (sqlContainsItem && user.DataKind == this.DataKind)
				{

					ProcessItemDataChanged(user, item, totalUpdate);
				}
			}

			bool extCont;
			using (TimedLock.Lock(m_SqlList))
			{
				string sDk = BaseStudyHelper.HistoricDataKindToId(user.DataKind);

                ItemInfo dummy = GetDummyItem(item, sDk);
                extCont = m_ExtraList.ContainsKey(dummy);
            }
			if (extCont)
			{
				ProcessExtraDataChanged(user, item, totalUpdate);
			}
		}

		/// <summary>
		/// The time-out is passed on only if the user's item is tracked as a main item, as a
		/// dividend item, or as a dummy for its kind.
		/// </summary>
		public void OnDataTimeOut(IAocHistUser user)
		{
			ItemInfo item;
			bool found;

			using (TimedLock.Lock(m_SqlList))
			{
				item = m_CoreClient.GetItemInfo(user.Item.Symbol);
				found = m_SqlList.ContainsKey(item) || m_DivList.ContainsKey(item);

				if (!found)
				{
					string sDk = BaseStudyHelper.HistoricDataKindToId(user.DataKind);

					ItemInfo dummy = GetDummyItem(item, sDk);
					found = m_ExtraList.ContainsKey(dummy);
				}

				if (!found)
				{
					return;
				}
			}
			// pass caller
			if (m_Listener != null)
			{
				m_Listener.OnDataTimeOut(user);
			}
		}

		private void ProcessItemDataChanged(IAocHistUser user, ItemInfo item, bool totalUpdate)
		{
			using (TimedLock.Lock(m_SqlList))
			{
				if (!m_SqlList.ContainsKey(item))
				{
					return;
				}
				// Replaces every point of the item with the user's current list, then notifies the
				// listener outside the lock.
				m_DataManager.ClearItemPoints(item);
				m_DataManager.AddPointsList(item, user.List);
			}
			// pass caller
			if (m_Listener != null)
			{
				m_Listener.OnDataUpdate(user, totalUpdate);
			}
		}

		/// <summary>
		/// Needs both a dividend user and a main series for the item. Each main-series date gets
		/// one point. Where a dividend point has the same time and a non-NaN Close, the second
		/// value comes from the main point's High and the next three from that Close; otherwise
		/// every value is NaN. For example, main dates Monday to Friday with a dividend only on
		/// Tuesday give five points, and only Tuesday's is filled. The inner scan makes the cost
		/// main count times dividend count.
		/// </summary>
		private void ProcessDividendDataChanged(IAocHistUser user, ItemInfo item, bool totalUpdate)
		{
			if (user == null || user.DataKind != HistSqlDataKind.Dividend ||
				user.List == null)
			{
				return;
			}
			ChartPointInfoList dataList = null;
			using (TimedLock.Lock(m_SqlList))
			{
				if (m_DivList.ContainsKey(item) && m_SqlList.ContainsKey(item))
				{
					m_DivList[item] = user;

					dataList = m_SqlList[item].List;
				}
				else
				{
					return;
				}
			}
			if (dataList == null || dataList.Count == 0)
			{
				// With no main data, the dividend user's own list and dates are reset, and nothing
				// is drawn.
				user.List.Clear();
				user.StartDate = DateTime.MinValue;
				user.EndDate = DateTime.MinValue;
				return;
			}

			// מפצל את הדיבידנד לכל יום

			ChartPointInfoList divList = user.List;
			ChartPointInfoList list = new ChartPointInfoList();
			
			for (int i = 0; i < dataList.Count; i++)
			{
				ChartPointInfo point = dataList[i];
				ChartPointInfo newPoint = null;
				for (int j = 0; j < divList.Count; j++)
				{
					ChartPointInfo divPoint = divList[j];
					if (point.Time == divPoint.Time && !double.IsNaN(divPoint.Close))
					{
						newPoint = new ChartPointInfo(
							point.Time,
							point.High,
							divPoint.Close,
							divPoint.Close,
							divPoint.Close,
							double.NaN);
						break;
					}
				}
				if (newPoint == null)
				{
					newPoint = new ChartPointInfo(
						point.Time,
						double.NaN,
						double.NaN,
						double.NaN,
						double.NaN,
						double.NaN);
				}

				list.Add(newPoint);
			}

			ItemInfo dummy = GetDummyItem(item, StudiesManager.DividendStudyName);
			using (TimedLock.Lock(m_SqlList))
			{
				m_DataManager.ClearItemPoints(dummy);
				m_DataManager.AddPointsList(dummy, list);
			}
			if (m_Listener != null)
			{
				m_Listener.OnDataUpdate(user, totalUpdate);
			}
		}
        #region Dummy Items

        /// <summary>
        /// Caches one dummy ItemInfo per real item and lowercased id, plus a reverse map for
        /// DummyToRealItem. They are static, so every instance gets the same dummy object for the
        /// same pair, which keeps dictionary keys and chart series consistent. No member of this
        /// class removes their entries.
        /// </summary>
        private static Dictionary<ItemInfo, Dictionary<string, ItemInfo>> m_DummyItemsList = new Dictionary<ItemInfo, Dictionary<string, ItemInfo>>();
		private static Dictionary<ItemInfo, ItemInfo> m_DummyToItem = new Dictionary<ItemInfo, ItemInfo>();
		private static readonly object m_DummyLock = new object();

		private static ItemInfo CreateDummyItem(string symbol, string caption, ItemInfo baseItem)
		{
			ItemInfo ii = new ItemInfo(symbol, caption, baseItem.ItemType);
			return ii;
		}

		private static ItemInfo GetDummyItem(ItemInfo item, string id)
		{
			// Lowercasing makes ids that differ only in case share one dummy.
			id = id.ToLower();
			lock (m_DummyLock)
			{
			Dictionary<string, ItemInfo> curr;
			if (!m_DummyItemsList.TryGetValue(item, out curr))
			{
				curr = new Dictionary<string, ItemInfo>();
				m_DummyItemsList.Add(item, curr);
			}
			ItemInfo rv;
			if (curr.TryGetValue(id, out rv))
			{
				return rv;
			}

			// For ext data symbol doesn't matter
			string symbol = ItemC.GetInternalFormulaCode(item.Symbol, id);


			rv = CreateDummyItem(symbol,
				ItemC.GetInternalFormulaCode(item.Name, id), item);

			curr.Add(id, rv);

			if (!m_DummyToItem.ContainsKey(rv))
			{
				m_DummyToItem.Add(rv, item);
			}

			return rv;
			}
		}

		/// <summary>
		/// Returns null for a null dummy or for one that GetDummyItem never created.
		/// </summary>
		public static ItemInfo DummyToRealItem(ItemInfo dummy)
		{
			ItemInfo rv;
			lock (m_DummyLock)
			{
				if (dummy == null || !m_DummyToItem.TryGetValue(dummy, out rv))
				{
					return null;
				}
			}
			return rv;
		}

		#endregion
	}
}
