using System;
using System.Collections.Generic;
using Solvelin.Ace;
using Aoc.Core;
using Aoc.CoreClient;

namespace Solvelin.Ace.UI
{
        /// <summary>
        /// Controls data load and configures AocHistory.
        /// Notifies the controlling class on data updates             
        /// </summary>
        public class ChartIntradayDataManager : IChartDataManager, IAocHistUpdatee
        {
            #region Fields

            /// <summary>
            /// EasyChart data
            /// </summary>
            protected EasyChartDataManager m_DataManager;

            /// <summary>
            /// Allows AocHistory data creation
            /// </summary>
            ICoreClient m_CoreClient;

            /// <summary>
            /// Notified on AocHistory updates
            /// </summary>
            IAocHistUpdatee m_Listener;


            #endregion

            #region Members

            /// <summary>
            /// Indicates wheter the data-loader is active
            /// </summary>
            bool            m_Active         = false;

            /// <summary>
            /// Theoretic points display mode
            /// </summary>
            TheoreticPointDisplay m_ShowTheoreticPoints = TheoreticPointDisplay.None;

            /// <summary>
            /// Indicates wheter chart should display the base bar
            /// </summary>
            bool m_ShowBaseBar = true;

            /// <summary>
            /// Indicates wheter the charts supports display 
            /// multi-timeframe intraday points
            /// </summary>
            bool m_SupportMultiIntradayPoints = true;

            /// <summary>
            /// Keeps the AocHistory created for each item
            /// </summary>
            Dictionary<ItemInfo, IAocHistUser> m_SqlList;

            #endregion


            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="client">Client instance to create the data</param>
            /// <param name="listener">Lister for updates</param>
            public ChartIntradayDataManager( ICoreClient client, IAocHistUpdatee listener)
            {
                m_CoreClient = client;                

                m_Listener = listener;

                InitFirst();
            }


            protected virtual void InitFirst()
            {
                m_DataManager = new EasyChartDataManager();
                m_SqlList = new Dictionary<ItemInfo, IAocHistUser>();
            }


            #region Properties

            /// <summary>
            /// Indicates whether the data loader is active
            /// </summary>
            public bool Active
            {
                get
                {
                    return m_Active;
                }

                set
                {
                    // The lock keeps the flag and every loader's Active in agreement while items
                    // are being added or removed.
                    using( TimedLock.Lock( m_SqlList ) )
                    {
                        m_Active = value;
                        foreach( IAocHistUser sqlLoader in m_SqlList.Values )
                            sqlLoader.Active = m_Active;
                    }
                }
            }

            /// <summary>
            /// Theoretic points display mode
            /// </summary>
            public TheoreticPointDisplay ShowTheoreticPoints
            {
                get
                {
                    return m_ShowTheoreticPoints;
                }

                set
                {
                    // Each of these setters rebuilds every history request, so an unchanged value
                    // returns early to avoid that work.
                    if (m_ShowTheoreticPoints == value)
                        return;

                    m_ShowTheoreticPoints = value;

                    UpdateRequests();
                }
            }

            /// <summary>
            /// Indicates wheter chart should display the base bar
            /// </summary>
            public bool ShowBaseBar
            {
                get
                {
                    return m_ShowBaseBar;
                }

                set
                {
                    if (m_ShowBaseBar == value)
                        return;

                    m_ShowBaseBar = value;

                    UpdateRequests();
                }
            }

            /// <summary>
            /// Indicates weter the charts supports multi-timeframe intraday points
            /// </summary>
            public bool SupportMultiIntradayPoints
            {
                get
                {
                    return m_SupportMultiIntradayPoints;
                }

                set
                {
                    if (m_SupportMultiIntradayPoints == value)
                        return;

                    m_SupportMultiIntradayPoints = value;

                    UpdateRequests();
                }
            }

            /// <summary>
            /// Retuns the EasyChart data manager
            /// </summary>
            public EasyChartDataManager DataManager
            {
                get
                {
                    return m_DataManager;
                }
            }

            /// <summary>
            /// List of items handles by the instance
            /// </summary>
            public ItemInfoList ItemsList
            {
                get
                {
                    // Returns a copy, so callers can go through it while the dictionary changes.
                    using( TimedLock.Lock( m_SqlList ) )
                    {
                        ItemInfoList list = new ItemInfoList();
                    
                        foreach( ItemInfo item in m_SqlList.Keys )
                            list.Add( item );

                        return list;
                    }

                }
            }

            #endregion Properties


            #region Items management

            /// <summary>
            /// Adds a new item.
            /// If the item exists in the list, it does nothing
            /// </summary>
            /// <param name="item">Item to be added</param>
            public void AddItem(ItemInfo item)
            {
                // Duplicates are ignored, so each item has only one registered history user.
                using (TimedLock.Lock(m_SqlList)) // prevent multiple threads adding same item
                {
                    if( m_SqlList.ContainsKey( item ) ) // Already exists
                        return;

                    PerformAddingItem( item );
                }
            }

            /// <summary>
            /// Removes an item from the list.
            /// Always returns 'true'
            /// </summary>
            /// <param name="item">Item to remove</param>
            /// <returns>'true'</returns>
            public bool RemoveItem(ItemInfo item)
            {
                // Points are removed from the data manager even when the item was never
                // registered.
                using( TimedLock.Lock( m_SqlList ) )
                {
                    if( m_SqlList.ContainsKey( item ) )
                    {
                        m_CoreClient.UnRegisterAocHistUser( m_SqlList[ item ] );
                        m_SqlList.Remove( item );
                    }

                    m_DataManager.RemoveItem( item );

                    return true;
                }
            }

            /// <summary>
            /// Removes all the items from the instance
            /// </summary>
            public void ClearItems()
            {
                using( TimedLock.Lock( m_SqlList ) )
                {
                    foreach ( ItemInfo item in m_SqlList.Keys )
                        m_CoreClient.UnRegisterAocHistUser( m_SqlList[ item ] );

                    m_SqlList.Clear();

                    m_DataManager.ClearAllItems();
                }
            }

            #endregion Items Management

            #region Dispose

            /// <summary>
            /// Dispose data
            /// </summary>
            public void Dispose()
            {
                // Points are cleared before the items are unregistered, and the data manager is
                // set to null last; after Dispose this instance cannot be used.
                m_DataManager.ClearAllItemsPoints();

                ClearItems();

                m_DataManager = null;
            }

            #endregion Dispose

            #region Support AocHistory creation, removal

            /// <summary>
            /// Adds a new item
            /// </summary>
            /// <param name="item">Item to add</param>
            private void PerformAddingItem(Item item)
            {
                // The key stored is the ItemInfo from the core client, not the item passed in, so
                // later lookups must go through GetItemInfo as well. An unknown or empty symbol is
                // skipped and nothing is stored.
                using( TimedLock.Lock( m_SqlList ) )
                {
                    ItemInfo itemInfo = m_CoreClient.GetItemInfo(item.Symbol, "");
                    if (itemInfo == null || item.Symbol == "")
                        return;

                    IAocHistUser user = CreateUser(itemInfo);

                    m_SqlList.Add(itemInfo, user);
                }
            }

	        /// <summary>
	        /// Maps the display settings to the trade stages requested from the history. Example:
	        /// None with ShowBaseBar gives CONTINUOUS_TRADING | AUTO_OPEN. Any mode other than All
	        /// or None asks only for the theoretic stages, plus AUTO_OPEN when the base bar is
	        /// shown.
	        /// </summary>
	        private TradeStage GetReqTradeStage()
	        {
	            if( ShowTheoreticPoints == TheoreticPointDisplay.All )
	                return TradeStage.ALL;

	            if( ShowTheoreticPoints == TheoreticPointDisplay.None )
	            {
                    if(ShowBaseBar == true)
                        return ( TradeStage.CONTINUOUS_TRADING | TradeStage.AUTO_OPEN );

	                return TradeStage.CONTINUOUS_TRADING;
	            }

	            TradeStage theorTradeStage = TradeStage.AUTO_OPEN_QUOTE |
	                                         TradeStage.PRE_OPEN |
	                                         TradeStage.CLOSED;

                if(ShowBaseBar == true)
                    theorTradeStage |= TradeStage.AUTO_OPEN;

	            return theorTradeStage;
	        }

            /// <summary>
            /// Method used to reload AocHistory Updates
            /// </summary>
            private void UpdateRequests()
            {
                // Existing users are created with fixed request settings, so a change in display
                // settings means unregistering every item and adding it again. The list is copied
                // before ClearItems empties it.
                using( TimedLock.Lock( m_SqlList ) )
                {
                    ItemInfoList items = new ItemInfoList();

                    items.AddRange(ItemsList.ToArray());

                    ClearItems();
                    for (int itemIndex = 0; itemIndex < items.Count; itemIndex++)
                    {
                        PerformAddingItem(items[itemIndex]);
                    }
                }
            }

            /// <summary>
            /// Creates a new connection to SHM for given item
            /// </summary>
            /// <param name="item">Item</param>
            /// <returns>AocHistory instance</returns>
            private IAocHistUser CreateUser(Item item)
            {
                // An empty extension asks for the default multi-timeframe data; TICK limits the
                // history to tick points.
                string shmExtension = "";

                if (SupportMultiIntradayPoints == false)
                {
                    shmExtension = "TICK";
                }

                TradeStage reqTradeStage = GetReqTradeStage();

                IAocHistUser user = m_CoreClient.CreateAocHistUser(
                    item,
                    HistSqlDataKind.Price,
                    shmExtension,
                    reqTradeStage,
                    DateTime.MinValue,
                    DateTime.MinValue);
                
                // The user reports to this manager, and this manager passes updates on to the
                // listener. It takes the current Active state before it is registered.
                user.m_Listener = this;
                user.Active = Active;

                m_CoreClient.RegisterAocHistUser(user);

                return user;
            }

            #endregion


            #region Private methods

            /// <summary>
            /// Returns 'true' if instance containes valid handles,
            /// 'false' otherwise
            /// </summary>
            /// <returns></returns>
            private bool IsValid()
            {
                return ((ItemsList.Count > 0) &&
                        (DataManager != null));
            }

            #endregion

            #region AocHistory updatee

            /// <summary>
            /// AocHistory updatee
            /// </summary>
            /// <param name="user"></param>
            /// <param name="totalUpdate"></param>
            public void OnDataUpdate(IAocHistUser user, bool totalUpdate)
            {
                // Updates for items that have been removed or are unknown are dropped. Each update
                // replaces all of the item's points instead of adding to them.
                ItemInfo info = m_CoreClient.GetItemInfo(user.Item.Symbol, "");
                if( info == null )
                    return;

                lock( m_SqlList )
                {
                    if( m_SqlList.ContainsKey(info) == false )
                        return;

                    m_DataManager.ClearItemPoints(info);

                    m_DataManager.AddPointsList( info, user.List );
                }

                // The listener is notified outside the lock so its handler cannot block other
                // threads that work on the items.
                if( m_Listener != null )
                {
                    m_Listener.OnDataUpdate( user, totalUpdate );
                }
            }

            /// <summary>
            /// AocHistory timeout
            /// </summary>
            /// <param name="user"></param>
            public void OnDataTimeOut(IAocHistUser user)
            {
                if( m_Listener != null )
                {
                    m_Listener.OnDataTimeOut( user );
                }
            }

            #endregion
        }
}
