/*
 * Shows live cluster rows as items that scroll along a strip, with one ticker item per row.
 * Cluster updates reach OnClusterUpdate and are moved onto the AceBar thread. They are turned into
 * TickerItem objects and appended to m_TickerList. The Scroller is built over that same list,
 * advances one frame per rendering-timer tick and paints into a buffer that OnPaint copies to the
 * screen. Rendering stops on hover or mouse-down, depending on SuspendMode, and resumes on leave,
 * on mouse-up or after the suspending interval. It also stops while the core connection is not OK
 * and restarts in OnConnectToCore. Removing items, fields or formats renews the cluster id and
 * clears the scroller's lists so stale items stop scrolling.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using Aoc.Core;
using Aoc.CoreClient;
using Solvelin.Ace.Util;
using Solvelin.Ace;
using Infragistics.Win.UltraWinGrid;
using Mzi;
using MzGraphX;
using System.Threading;
using MzGraphXLib.Drawing;

namespace Solvelin.Ace.UI
{
	///<summary>
	///<para dir="RTL">
	///פסנוע: נתונים זורמים לאורך רצועה\n
	/// </para>
	///</summary>
	[MziControlAttribute("פסנוע", "נתונים זורמים לאורך רצועה", "__ticker.png", MziControlUsage.TraderAll, "כלים")]
    [Solvelin.Ace.NeededTool("Solvelin.Ace.UI.FieldChooser")]
    [Solvelin.Ace.NeededTool("Solvelin.Ace.UI.ItemChooser")]
    [Solvelin.Ace.AceBridge(Solvelin.Ace.AceBridgeType.Supported)]
    [TypeConverter(typeof(MziControlTypeConverter))]
    public class AceTicker : AceRTControlBase, IFieldObjPropertiesControl
    {

        #region fields

        /// <summary>
        /// Pseudo-column symbols that FieldInfoList appends only while m_Debug is set; the update
        /// paths fill the "in" column with "I@HH:mm:ss" of arrival time and the "out" column with
        /// "N/A".
        /// </summary>
        private static string DebugInSymbol = "ticker_debug_in";
        internal static string DebugOutSymbol = "ticker_debug_out";

        /// <summary>
        /// Created in the constructor over m_TickerList, so the scroller reads the same list that
        /// the update paths append to.
        /// </summary>
        private Scroller m_Scroller;

        /// <summary>
        /// Mirrors m_Scroller.WaitingInLine, copied on every StatusTimer tick (every 500 ms while
        /// active).
        /// </summary>
        private int m_WaitingInLine;
        private bool m_ReplaceExistingItems=false;

        private TickerList m_TickerList = new TickerList();
        /// <summary>
        /// Drives scrolling: each tick calls m_Scroller.OnRenderingTimer; stopped by suspension,
        /// deactivation or a lost connection.
        /// </summary>
        private System.Windows.Forms.Timer m_RenderingTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// One-shot auto-resume timer started by SuspendRendering; its tick stops it and restarts
        /// rendering, so a pause lasts at most SuspendingInterval.
        /// </summary>
        private System.Windows.Forms.Timer m_SuspeningTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Milliseconds; copied into m_RenderingTimer on first activation and kept in step by the
        /// RenderingInterval setter.
        /// </summary>
        private int m_RenderingInterval = 20;
        /// <summary>
        /// Milliseconds (30 s); the SuspendingInterval setter accepts only 1000 to 600000.
        /// </summary>
        private int m_SuspendingInterval = 30000;
        private System.Windows.Forms.Timer m_StatusTimer = new System.Windows.Forms.Timer();
        private bool m_Debug = false;
        /// <summary>
        /// Column count seen by the previous OnClusterUpdate; a mismatch throws away queued and
        /// displayed items because they were built for another field set.
        /// </summary>
        private int m_NumFields = 0;
        private TickerDirection m_TickerDirection = TickerDirection.Auto;
        private int m_SlowBufSize = 8;
        private int m_FastBufSize = 16;
        private int m_SlowBufDelay = 3;
        private int m_FastBufDelay = 5;
        private int m_OverflowBufDelay = 10;
        /// <summary>
        /// Per-frame step in pixels, handed to m_Scroller.MaxScrollSpeed; the MaxSpeed setter
        /// clamps it to at least 1.
        /// </summary>
        private int m_MaxSpeed = 8; // pixels
        /// <summary>
        /// Returned by FieldInfoList when Cluster.Columns is null, so callers can iterate without a
        /// null check.
        /// </summary>
        private FieldInfoList m_EmptyFieldInfoList = new FieldInfoList();
        /// <summary>
        /// Location of the last mouse-down that hit an item, or Point.Empty; GetCurrentCommands
        /// hit-tests it again to find the item under the context menu.
        /// </summary>
        private Point m_HitPoint = Point.Empty;
        /// <summary>
        /// Item last selected by a left click or resolved for the context menu; HitItem,
        /// GetActiveItem, double-click orders and DeleteHitItem all read it.
        /// </summary>
        private TickerItem m_HitItem;
        private TickerSuspendMode m_SuspendMode = TickerSuspendMode.Hover;

        #endregion

        public AceTicker()
            : base()
        {
            // Opaque plus AllPaintingInWmPaint skips background erasing; OnPaint covers the whole
            // surface from the scroller's buffer, so nothing is left unpainted.
            this.SetStyle(ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);
            m_SupportAccount = true;
            // Columns must exist before the Scroller is built and before the first cluster update
            // arrives.
            InitCluster();
            m_Scroller = new Scroller(this, m_TickerList);
            m_TickerList.ClearTickerItems();
            // Copies the property's current value (false by default) so the list and the control
            // start in agreement.
            m_TickerList.ReplaceExistingItems = this.ReplaceExistingItems;
            m_Scroller.ClearRenderList();
            m_Scroller.ClearDisplayList();
            m_Scroller.Redraw();
            m_Scroller.MaxScrollSpeed = m_MaxSpeed;
            TilePosition = FrameWinTilePos.Under;
        }

        /// <summary>
        /// Resets the cluster to four default columns, clearing any existing ones first;
        /// InternalLoadFromElement calls it again so a saved layout is loaded over these defaults.
        /// </summary>
        private void InitCluster()
        {
            List<string> SYMS = new List<string>();
            SYMS.Add("name");
            SYMS.Add("last_known");
            SYMS.Add("last_known_pcg");
            SYMS.Add("updatetime");

            Cluster.Columns.Clear();
            FieldInfo fi;
            foreach (string S in SYMS)
            {
                fi = CoreClient.GetFieldInfo(S, "");
                // Only the update time gets a formatter, so the strip shows a clock time such as
                // 14:05:09 rather than a full timestamp.
                if (S == "updatetime")
                {
                    fi.Formatter = new Aoc.Core.Formatter("HH:mm:ss");
                }
                Cluster.Columns.Add(fi);
            }

            Cluster.HeadersOption.Add("none");          // without col headers enables Trans bkground  
            Cluster.HeadersOption.Add("nototal");       // disables totals, if it's not [none], 
            // if it's [none], there are no totals, anyway.
        }

        protected override void OnSkinChanged()
        {
            base.OnSkinChanged();
            m_Scroller.Redraw();
        }


        /// <summary>
        /// In Auto mode the aspect ratio picks the orientation: a 600x30 control scrolls
        /// horizontally, a 30x600 one vertically. Alignment is then recomputed for every direction
        /// mode: Stairs when horizontal, Normal when vertical.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {

            if (TickerDirection == TickerDirection.Auto)
            {
                if (Width > Height)
                {
                    m_Scroller.ScrollerOrientation = ScrollerOrientation.Horizontal;
                    m_Scroller.ScrollerAlignment = ScrollerAlignment.Stairs;
                }
                else
                {
                    m_Scroller.ScrollerOrientation = ScrollerOrientation.Vertical;
                    m_Scroller.ScrollerAlignment = ScrollerAlignment.Normal;
                }
            }

            m_Scroller.ScrollerAlignment = ScrollerAlignment.Stairs;
            if (m_Scroller.ScrollerOrientation == ScrollerOrientation.Vertical)
            {
                m_Scroller.ScrollerAlignment = ScrollerAlignment.Normal;
            }

            base.OnResize(e);
        }

        public override string ToString()
        {
            return Caption;
        }

        /// <summary>
        /// Does not call base.OnPaint: the whole client area comes from the scroller's buffered
        /// graphics, which avoids flicker.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Render without flicker.
            m_Scroller.BufferedGraphics.Render(e.Graphics);
        }


        /// <summary>
        /// Property-change events without TitleBarCaptionEventArgs are dropped before reaching the
        /// base class. On Startup, once the application has finished loading, the article's title
        /// is hidden if this ticker is its only control view.
        /// </summary>
        public override void NotifyEvent(AceApplicationEventArgs args)
        {
            if (args.EventType == AceApplicationEventType.MziPropertyChanged)
            {
                TitleBarCaptionEventArgs a = args.EventData as TitleBarCaptionEventArgs;
                if (a == null)
                {
                    return;
                }
            }
            base.NotifyEvent(args);

            if (args.EventType != AceApplicationEventType.Startup)
            {
                return;
            }

            if (MziGui.Application.IsLoading)
            {
                return;
            }

            MziArticle MI = args.EventData1 as MziArticle;
            if (MI == null)
            {
                return;
            }

            if (MI.ControlViewCollection.Count > 1)
            {
                return;
            }

            MI.ShowTitle = false;
        }


        public override void OnClusterError(string err)
        {
            base.OnClusterError(err);
        }

        /// <summary>
        /// The dragged object is read as an Item first, then as an ItemInfo; when neither yields a
        /// symbol the drop is accepted.
        /// </summary>
        public override bool CanAcceptDragDrop(System.Windows.Forms.IDataObject data)
        {
            if (!base.CanAcceptDragDrop(data))
            {
                return false;
            }

            string symb = null;
            if (data.GetDataPresent(typeof(Item)))
            {
                Item item = data.GetData(typeof(Item)) as Item;
                if (item != null)
                {
                    symb = item.Symbol;
                }
            }
            else if (data.GetDataPresent(typeof(ItemInfo)))
            {
                ItemInfo item = data.GetData(typeof(ItemInfo)) as ItemInfo;
                if (item != null)
                {
                    symb = item.Symbol;
                }
            }

            // A symbol for which the comparison with this pattern object holds is refused as a
            // drop target.
            if ((symb != null) && (symb == (Aoc.rx)(Aoc.rx_i)"^(all|root|tasetade)$"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// With fast-order double-click on, this sends an order for the item chosen by the last
        /// mouse-down, using the account from the control's context. Holding Shift passes isFlip;
        /// with no item or no account nothing is sent.
        /// </summary>
        protected override void HandleDoubleClick(object sender, EventArgs e)
        {
            if (IsDoubleClickFastOrder == false)
            {
                base.HandleDoubleClick(sender, e);
                return;
            }

            Item item = GetActiveItem();

            if (item == null || Context == null || string.IsNullOrEmpty(Context["account"])) return;

            bool isFlip = ((ModifierKeys & Keys.Shift) != 0);
            Aoc.Logger.WriteVerbose("AceTicker Doubleclick - Transmit Order");
            // A fresh Context holding only the account is assigned to the shared FastOrder
            // instance before each order.
            FastOrder.Context = new Context(Context["account"]);
            if (!FastOrder.ApplyOrder(this, item, 0, 0, string.Empty, string.Empty, isFlip))
            {
                Aoc.Logger.WriteVerbose("AceTicker - Transmit Order for {0} {1} fail", item.FullSymbol, Context.Symbol);
            }
        }

        #region properties
        #region Non-Browsble

        private static FastOrder FastOrder
        {
            get { return Solvelin.Ace.UI.FastOrder.Instance; }
        }


        /// <summary>
        /// Read-only display of the scroller's queue length; the setter raises OnPropertyChanged
        /// only when the value changes, so the 500 ms status ticks do not cause constant
        /// notifications.
        /// </summary>
        [MziProperty(typeof(AceProgressBarToolStrip), "כללי")]
        [GlobalizedDisplayName("מחכים בתור")]
        public int WaitingInLine
        {
            get { return m_WaitingInLine; }
            set
            {
                if (m_WaitingInLine != value)
                {
                    m_WaitingInLine = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion

        [GlobalizedDisplayName("גודל תור בניירות למהירות איטית"), GlobalizedCategory("Properties")]
        [Saveable]
        [DefaultValue(8)]
        public int SlowBufSize
        {
            get
            {
                return m_SlowBufSize;
            }
            set
            {
                m_SlowBufSize = value;
            }
        }

        [GlobalizedDisplayName("גודל תור בניירות למהירות גבוהה"), GlobalizedCategory("Properties")]
        [Saveable]
        [DefaultValue(16)]
        public int FastBufSize
        {
            get
            {
                return m_FastBufSize;
            }
            set
            {
                m_FastBufSize = value;
            }
        }

        [GlobalizedDisplayName("פיגור תור בשניות למהירות איטית"), GlobalizedCategory("Properties")]
        [Saveable]
        [DefaultValue(3)]
        public int SlowBufDelay
        {
            get
            {
                return m_SlowBufDelay;
            }
            set
            {
                m_SlowBufDelay = value;
            }
        }

        [GlobalizedDisplayName("פיגור תור בשניות למהירות גבוהה"), GlobalizedCategory("Properties")]
        [Saveable]
        [DefaultValue(5)]
        public int FastBufDelay
        {
            get
            {
                return m_FastBufDelay;
            }
            set
            {
                m_FastBufDelay = value;
            }
        }

        [GlobalizedDisplayName("מחיקת עדכונים ממתינים בשניות"), GlobalizedCategory("Properties")]
        [Saveable]
        [DefaultValue(10)]
        public int OverflowBufDelay
        {
            get
            {
                return m_OverflowBufDelay;
            }
            set
            {
                m_OverflowBufDelay = value;
            }
        }


        /// <summary>
        /// Maps the chosen direction onto the scroller. Auto picks the orientation by aspect and
        /// keeps the scroller's current direction. Up and Down are vertical, and Right and Down
        /// scroll Right, so Down gives Vertical plus Right and Left gives Horizontal plus Left.
        /// Only the vertical case fixes alignment here; horizontal alignment is set on the next
        /// resize.
        /// </summary>
        [MziProperty]
        [GlobalizedDisplayName("כיוון תנועה")]
        [GlobalizedCategory("Properties")]
        [Saveable]
        [DefaultValue(TickerDirection.Auto)]
        public TickerDirection TickerDirection
        {
            get
            {
                return m_TickerDirection;
            }
            set
            {
                if (m_TickerDirection == value)
                {
                    return;
                }
                m_TickerDirection = value;

                ScrollerOrientation sd = ScrollerOrientation.Horizontal;
                ScrollerDirection sc = ScrollerDirection.Left;

                if (m_TickerDirection == TickerDirection.Auto)
                {
                    if (Width < Height)
                    {
                        sd = ScrollerOrientation.Vertical;
                    }
                    else
                    {
                        sd = ScrollerOrientation.Horizontal;
                    }
                    sc = m_Scroller.ScrollerDirection;
                }

                if ((m_TickerDirection == TickerDirection.Up) || (m_TickerDirection == TickerDirection.Down))
                {
                    sd = ScrollerOrientation.Vertical;
                }

                if ((m_TickerDirection == TickerDirection.Right) || (m_TickerDirection == TickerDirection.Down))
                {
                    sc = ScrollerDirection.Right;
                }

                m_Scroller.ScrollerOrientation = sd;
                m_Scroller.ScrollerDirection = sc;

                if (sd == ScrollerOrientation.Vertical)
                {
                    m_Scroller.ScrollerAlignment = ScrollerAlignment.Normal;
                }
                OnPropertyChanged();
            }

        }

        [GlobalizedDisplayName("תזוזה במהירות מקסימלית בפיקסלים"), GlobalizedCategory("Properties")]
        [Saveable]
        [DefaultValue(8)]
        public int MaxSpeed
        {
            get
            {
                return m_MaxSpeed;
            }
            set
            {
                // The equality test runs before clamping, so setting 0 stores 1, and setting 0
                // again stores 1 again.
                if (m_MaxSpeed == value) return;
                m_MaxSpeed = value;
                if (m_MaxSpeed < 1)
                {
                    m_MaxSpeed = 1;
                }
                m_Scroller.MaxScrollSpeed = m_MaxSpeed;
            }
        }

        /// <summary>
        /// The flag is forwarded to m_TickerList, which applies it when items are added.
        /// </summary>
        [GlobalizedDisplayName("החלף ניירות קיימים בתור"), GlobalizedCategory("Properties")]
        [Saveable]
        [DefaultValue(false)]
        public bool ReplaceExistingItems
        {
            get
            {
                return m_ReplaceExistingItems;
            }
            set
            {
                m_ReplaceExistingItems = value;
                m_TickerList.ReplaceExistingItems = value;
            }
        }

        /// <summary>
        /// Maps to the scroller's MaxStringWidth and reports 0 before the scroller exists. Values
        /// outside 40 to 2000 are ignored, so 30 or 2500 leave the width unchanged. An accepted
        /// change raises OnSizeChanged so the layout is recomputed.
        /// </summary>
        public int ExtraBufferWidth
        {
            get
            {
                if (m_Scroller != null)
                {
                    return m_Scroller.MaxStringWidth;
                }
                return 0;
            }
            set
            {
                if ((m_Scroller != null) && (m_Scroller.MaxStringWidth == value)) return;
                if (value < 40 || value > 2000) return;

                m_Scroller.MaxStringWidth = value;
                OnSizeChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Toggling changes the column set returned by FieldInfoList (two extra debug columns), so
        /// the scroller's render and display lists are cleared and rebuilt.
        /// </summary>
        public bool Debug
        {
            set
            {
                m_Debug = value;
                m_Scroller.ClearRenderList();
                m_Scroller.ClearDisplayList();
                m_Scroller.Redraw();
                OnPropertyChanged();
            }
            get { return m_Debug; }
        }

        /// <summary>
        /// Returns false for an inactive control. The default columns are restored first, and the
        /// element is captured before the base class loads the saved layout.
        /// </summary>
        protected override bool InternalLoadFromElement()
        {
            if (!ActiveStatus) return false;

            InitCluster();
            XmlElement layoutElement = XmlElement;

            if (false == base.InternalLoadFromElement())
                return false;

            // If the saved layout yields no columns, columns are taken from the older
            // ColumnCollection node. "name" is put first if missing, and a new cluster id is
            // requested so the data is fetched again with these columns.
            if (Cluster.Columns.Count == 0 && layoutElement != null)
            {
                layoutElement = layoutElement.SelectSingleNode("ColumnCollection") as XmlElement;
                FieldInfoList l = GetColumnsFromOldLayout(layoutElement);
                if (l != null)
                {
                    Cluster.Columns.AddRange(l);
                }
                FieldInfo fi = CoreClient.GetFieldInfo("name", "");
                // Without the "name" field no item could ever be shown, because both update paths
                // drop rows whose name is empty, so loading fails.
                if (fi == null)
                {
                    return false;
                }
                if (!Cluster.Columns.Contains(fi))
                {
                    Cluster.Columns.Insert(0, fi);
                }
                Cluster.GetNewClusterId(true);
            }
            return true;
        }


        /// <summary>
        /// Timer handlers are attached only on the first activation, so repeated activations do not
        /// add duplicate Tick handlers. Every activation renews the cluster id, empties the
        /// scroller, starts rendering and status polling, and enables the cluster.
        /// </summary>
        protected override void OnControlActivate(bool firstTime)
        {
            base.OnControlActivate(firstTime);

            if (firstTime)
            {
                m_RenderingTimer.Interval = m_RenderingInterval;
                m_RenderingTimer.Tick += new EventHandler(this.RenderingTimer_Tick);

                // Suspend Rendering Timer
                m_SuspeningTimer.Interval = m_SuspendingInterval;
                m_SuspeningTimer.Tick += new EventHandler(this.m_SuspeningTimer_Tick);


                OnCaptionChanged();

                m_StatusTimer.Interval = 500;
                m_StatusTimer.Tick +=new EventHandler(StatusTimer_Tick);
            }

            Cluster.GetNewClusterId(true);

            m_Scroller.ClearRenderList();
            m_Scroller.ClearDisplayList();
            m_Scroller.Redraw();

            m_RenderingTimer.Start();
            m_StatusTimer.Start();
            // Rendering has just been started directly, so a pending restart-on-connect request is
            // cancelled.
            m_StartRenderingOnConnect = false;

            Cluster.Enabled = true;
        }

        /// <summary>
        /// Set when a rendering tick finds the core connection down and stops the timer;
        /// OnConnectToCore reads it to restart rendering once connected.
        /// </summary>
        private bool m_StartRenderingOnConnect;

        /// <summary>
        /// The restart flag is cleared first, so a reconnect while the control is inactive does not
        /// restart rendering.
        /// </summary>
        protected override void OnControlDeactivated()
        {
            m_StartRenderingOnConnect = false;
            base.OnControlDeactivated();

            m_RenderingTimer.Stop();
            m_StatusTimer.Stop();

            Cluster.Enabled = false;
        }

        private void StatusTimer_Tick(object sender,EventArgs e)
        {
            WaitingInLine = m_Scroller.WaitingInLine;
        }


        /// <summary>
        /// Stops itself, making the pause one-shot, and resumes only if rendering is still stopped.
        /// </summary>
        void m_SuspeningTimer_Tick(object sender, System.EventArgs e)
        {
            m_SuspeningTimer.Stop();
            if (m_RenderingTimer.Enabled != true)
            {
                ResumeRendering();
            }
        }

        /// <summary>
        /// Keeps "updatetime" as the last column. With [name, updatetime, last_known], the loop
        /// breaks at index 1 and updatetime is removed and appended, giving [name, last_known,
        /// updatetime]. If it is already last, nothing changes. With no updatetime column, fld ends
        /// as the last column, which is removed and re-appended in the same place; an empty list
        /// returns early.
        /// </summary>
        private void OnFieldListChanged()
        {
            if (!ActiveStatus) return;

            FieldInfo fld = null;

            FieldInfoList columns = Cluster.Columns;


			for (int i = 0; i < columns.Count; i++)
			{
				fld = Cluster.Columns[i];
				if (fld.Symbol == "updatetime")
				{
                    if (i != columns.Count - 1)
                    {
                        break;
                    }
                    return;
				}
			}

            if (fld == null)
            {
                return;
            }

            Cluster.Columns.Remove(fld);
            Cluster.Columns.Add(fld);
        }

        /// <summary>
        /// Outside debug mode this is the live Cluster.Columns list. In debug mode it is a new copy
        /// with the two debug columns appended, so changes to that copy do not reach the cluster.
        /// </summary>
        public FieldInfoList FieldInfoList
        {
            get
            {
                if (Cluster.Columns == null)
                {
                    return m_EmptyFieldInfoList;
                }

                if (!m_Debug)
                {
                    return Cluster.Columns;
                }

                FieldInfoList l = new FieldInfoList();
                l.AddRange(Cluster.Columns);
                l.Add(new FieldInfo(DebugInSymbol, "Debug"));
                l.Add(new FieldInfo(DebugOutSymbol, "Debug Out"));

                return l;
            }
        }

        /// <summary>
        /// The item under the context menu is found again from the last mouse-down point before the
        /// base commands are collected. Extra commands are added only when the control is active
        /// and caller is null. They are a delete-item command when an item was hit and a
        /// remove-field submenu, followed by a separator.
        /// </summary>
        public override List<ICommand> GetCurrentCommands(object caller)
        {
            // prepare for contecxt menu
            m_HitItem = m_Scroller.GetHitItem(m_HitPoint) as TickerItem;

            List<ICommand> ret = base.GetCurrentCommands(caller);

            if (FieldInfoList == null || FieldInfoList.Count == 0)
            {
                return ret;
            }

            if (!ActiveStatus || caller != null)
            {
                return ret;
            }

            // delete item
            ICommand command;
            if (m_HitItem != null)
            {
                command = new AceSimpleCommand(Locale.GetString("מחק נייר " + m_HitItem.Item.Symbol),
                    "Solvelin.Ace.UI.Resources.delete.png;Mzi", this, "DeleteItem", m_HitItem.Item);
                ret.Add(command);
            }

            // remove field
            AceSimpleCommand mainCommand = new AceSimpleCommand("מחק שדה", (Image)null, this, string.Empty);
            ICommand subCommand;
            foreach (FieldInfo field in FieldInfoList)
            {
                // Every update path drops rows without a name, so removing it would empty the
                // ticker; it gets no remove entry.
                if (field.Symbol == "name") continue; // name canot be removed, it's so important

                subCommand = new AceSimpleCommand(field.FullSymbol,
                    "Solvelin.Ace.UI.Resources.delete.png;Mzi", this, "RemoveField", field);
                mainCommand.AddSubCommand(subCommand);
            }
            ret.Add(mainCommand);

            // seperator
            ret.Add(AceSeparatorCommand.Instance);

            return ret;
        }

        /// <summary>
        /// The item is removed from the cluster and a new cluster id is requested so it stops
        /// producing updates. It is then dropped from the ticker list and the scroller lists are
        /// cleared, so copies already queued or scrolling disappear at once.
        /// </summary>
        private void DeleteItem(Item item)
        {
            if (item == null)
            {
                return;
            }

            Cluster.Remove(item);
            OnClusterChanged();
            Cluster.GetNewClusterId(true);            
            m_TickerList.DeleteItem(item);
            m_Scroller.ClearRenderList();
            m_Scroller.ClearDisplayList();
            m_Scroller.Redraw();
        }

		/// <summary>
		/// A field that is not in the list still triggers a new cluster id and a redraw.
		/// OnFieldListChanged then moves "updatetime" back to the end if needed.
		/// </summary>
		public void RemoveField(FieldInfo f)
        {
            if (Cluster.Columns.Contains(f))
            {
                Cluster.Columns.Remove(f);
            }

            Cluster.GetNewClusterId(true);
            OnFieldListChanged();
            m_Scroller.Redraw();
        }

        /// <summary>
        /// Finds the first column whose Symbol matches exactly, case-sensitively, and does nothing
        /// when no column matches; MenuClick routes "DeleteField" here.
        /// </summary>
        public void RemoveField(string symbol)
        {
            if (Cluster == null) return;
            FieldInfoList fl = Cluster.Columns;
            if (fl == null) return;
            FieldInfo fi = fl.Find(delegate(FieldInfo item)
            {
                return item.Symbol == symbol;
            });
            if (fi == null) return;
            RemoveField(fi);
        }

        /// <summary>
        /// Opens the application's property view for the matching column, wrapped in a
        /// FieldObjProperties bound to this control.
        /// </summary>
        public void ColumnProperties(string symbol)
        {
            if (Cluster == null) return;
            FieldInfoList fl = Cluster.Columns;
            if (fl == null) return;
            FieldInfo fi = fl.Find(delegate(FieldInfo item)
            {
                return item.Symbol == symbol;
            });
            if (fi == null) return;

            FieldObjProperties fop = new FieldObjProperties(this, fi);

            MziGui.Application.ShowPropertiesForObject(fop);
        }

        /// <summary>
        /// When called off the AceBar thread, the same call is repeated synchronously through
        /// Invoke and this invocation returns. Ticker lists and timers are then touched only on the
        /// UI thread.
        /// </summary>
        public override void OnClusterUpdate(ClusterUpdates updates)
        {
            base.OnClusterUpdate(updates);

            if (MziGui.Application.AceBar.InvokeRequired)
            {
                System.Action act = () =>
                {
                    OnClusterUpdate(updates);
                };
                MziGui.Application.AceBar.Invoke(act);
                return;
            }

            // A changed column count makes queued and displayed items obsolete, so both are
            // cleared before new items are built.
            if (Cluster.Columns.Count != m_NumFields)
            {
                m_NumFields = Cluster.Columns.Count;
                m_TickerList.ClearTickerItems();
                m_Scroller.ClearRenderList();
                m_Scroller.ClearDisplayList();
                OnFieldListChanged();
            }


            // While the cluster is collecting, the cells carry full row snapshots; otherwise only
            // changed cells arrive and rows are rebuilt from the cluster's last values.
            if (Cluster.IsCollecting)
            {
                AddCollectingUpdates(updates);
            }
            else
            {
                AddUpdates(updates);
            }
        }

        /// <summary>
        /// Groups cells into one TickerItem per row, starting a new item whenever RowIndex rises
        /// above the previous one. With cells on rows 1,1,2,2 it flushes two items. Row 0 and
        /// column 0 are skipped, and the last item is flushed after the loop.
        /// </summary>
        private void AddCollectingUpdates(ClusterUpdates updates)
        {
            int RowIndex = 0;
            TickerItem ti = null;

            foreach (ClusterCellUpdate u in updates.Cells)
            {
                if (u.ColumnIndex == 0 || u.RowIndex == 0)
                {
                    continue;
                }
                if (u.RowIndex > RowIndex)
                {
                    AddPrevCollectedUpdate(ti);
                    ti = new TickerItem(u.Item);
                    RowIndex = u.RowIndex;
                }

                if (ti == null)
                {
                    continue;
                }

                Aoc.Core.Field f = u.Field;
                string v = u.Value;
                if (string.IsNullOrEmpty(v) || v.StartsWith("!error!"))
                {
                    // An empty or "!error!" name discards the whole row: ti becomes null, so the
                    // row's remaining cells are skipped until a higher row starts a new item.
                    if (f.Symbol == "name")
                    {
                        ti = null;
                        continue;
                    }
                    else
                    {
                        // Other fields with empty or error values are kept but shown as blank.
                        v = "";
                    }
                }

                ti.SetValue(f.FullSymbol, v);
                ti.SetStance(f.FullSymbol, u.Stance.StyleString());
            }

            AddPrevCollectedUpdate(ti);
            // Tells the cluster how many rows this batch covered; the -1 values are passed for the
            // other bounds.
            Cluster.SetBounds(updates.RowsCount, -1, -1, -1);
        }

        /// <summary>
        /// Flushes a finished row, stamping the debug columns first when debug mode is on; a null
        /// item, meaning a dropped row, is ignored.
        /// </summary>
        private void AddPrevCollectedUpdate(TickerItem ti)
        {
            if (ti == null) return;
            if (m_Debug)
            {
                ti.SetValue(DebugInSymbol, "I@" + System.DateTime.Now.ToString("HH:mm:ss"));
                ti.SetValue(DebugOutSymbol, "N/A");
            }
            m_TickerList.AddTickerItem(ti);
        }

        /// <summary>
        /// Only items with at least one cell whose PrevValue is set are collected, and the HashSet
        /// keeps each item once however many of its cells changed. Each collected item is rebuilt
        /// from the cluster's last value in every column.
        /// </summary>
        private void AddUpdates(ClusterUpdates updates)
        {
            HashSet<Item> items = new HashSet<Item>();

            foreach (ClusterCellUpdate u in updates.Cells)
            {
                if (u.ColumnIndex == 0 || u.RowIndex == 0)
                {
                    continue;
                }
                if (u.PrevValue != null)
                {
                    items.Add(u.Item);
                }
            }

            TickerItem ti;
            bool fok;
            ClusterCellUpdate lu;
            string v;
            foreach (Item i in items)
            {
                ti = new TickerItem(i);
                fok = true;
                foreach (FieldInfo f in Cluster.Columns)
                {
                    lu = Cluster.GetLastUpdatedCell(i, f);
                    // An item missing any column's last value, or with an empty or error name, is
                    // dropped (fok false) instead of shown half-filled.
                    if (lu == null)
                    {
                        fok = false;
                        break;
                    }
                    v = lu.Value;
                    if (string.IsNullOrEmpty(v)||v.StartsWith("!error!"))
                    {
                        if (f.Symbol == "name")
                        {
                            fok = false;
                            break;
                        }
                        else
                        {
                            v = "";
                        }
                    }

                   ti.SetValue(f.FullSymbol, v);
                    ti.SetStance(f.FullSymbol, lu.Stance.StyleString());
                }


              
                if (m_Debug)
                {
                    ti.SetValue(DebugInSymbol, "I@" + System.DateTime.Now.ToString("HH:mm:ss"));
                    ti.SetValue(DebugOutSymbol, "N/A");
                }
                if (fok == true)
                {
                    m_TickerList.AddTickerItem(ti);
                }
            }
        }

        /// <summary>
        /// Stops scrolling and arms the auto-resume timer, so a pause ends after SuspendingInterval
        /// even if no mouse-leave or mouse-up arrives.
        /// </summary>
        public void SuspendRendering()
        {
            m_RenderingTimer.Stop();
            m_SuspeningTimer.Start();
        }

        /// <summary>
        /// Also cancels any pending restart-on-connect request and the auto-resume timer. If the
        /// connection is still down, the next rendering tick stops rendering again.
        /// </summary>
        public void ResumeRendering()
        {
            m_StartRenderingOnConnect = false;
            m_SuspeningTimer.Stop();
            m_RenderingTimer.Start();
        }

        public Item HitItem
        {
            get
            {
                if (m_HitItem == null)
                {
                    return null;
                }
                return m_HitItem.Item;
            }
        }

        public override Item GetActiveItem()
        {
            return HitItem;
        }

        /// <summary>
        /// In MouseDown mode the press pauses scrolling. A press on empty space clears the hit
        /// point but keeps the selected item. Any button on an item records the point for the
        /// context menu, and only a left click on a TickerItem changes the selection.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (SuspendMode == TickerSuspendMode.MouseDown)
            {
                SuspendRendering();
            }

            TickerItemBase item = m_Scroller.GetHitItem(e.Location);
            if (item == null)
            {
                m_HitPoint = Point.Empty;
                return;
            }

            m_HitPoint = new Point(e.X,e.Y);

            // same is the behavior of "Watchlist"
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (item is TickerItem)
            {
                if (m_HitItem != item)
                {
                    m_HitItem = item as TickerItem;
                    if (m_HitItem != null)
                    {
                        Aoc.Logger.WriteInfo("click on {0}", m_HitItem.Item.Symbol);
                    }
                    return;
                }
            }
            else if (item is TextTickerItem)
            {
                AceMessage AM = ((TextTickerItem)item).AceMessage;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
        }

        /// <summary>
        /// In Hover mode, resting the pointer pauses scrolling and shows a hand cursor;
        /// OnMouseLeave undoes both.
        /// </summary>
        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);

            if (SuspendMode == TickerSuspendMode.Hover)
            {
                SuspendRendering();
                this.Cursor = Cursors.Hand;
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            if (SuspendMode == TickerSuspendMode.Hover)
            {
                ResumeRendering();
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Resumes on every button release whatever SuspendMode is, so a MouseDown pause lasts only
        /// while the button is held and a click also ends a hover pause.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            ResumeRendering();
        }

        /// <summary>
        /// Compares symbols case-insensitively, returns the first match or null, and sees the debug
        /// columns while debug mode is on.
        /// </summary>
        private Field GetFieldById(string id)
        {
            foreach (FieldInfo F in FieldInfoList)
            {
                if (F.Symbol.Equals(id, StringComparison.OrdinalIgnoreCase))
                {
                    return F;
                }
            }
            return null;
        }

        /// <summary>
        /// Maps onto SuspendMode: true selects MouseDown and false selects None, so setting it
        /// always replaces a Hover mode; it reads true only for MouseDown.
        /// </summary>
        public bool AllowSuspend
        {
            get
            {
                return (m_SuspendMode == TickerSuspendMode.MouseDown);
            }
            set
            {
                this.m_SuspendMode = value ? TickerSuspendMode.MouseDown : TickerSuspendMode.None;
            }
        }


        [GlobalizedDisplayName("השהית תנועה"), GlobalizedCategory("Properties")]
        [Saveable]
        [MziProperty]
        [DefaultValue(TickerSuspendMode.Hover)]
        public TickerSuspendMode SuspendMode
        {
            get
            {
                return m_SuspendMode;
            }
            set
            {
                m_SuspendMode = value;
            }
        }


        /// <summary>
        /// The getter reads the live timer. The setter restarts the timer only if it was running
        /// and keeps m_RenderingInterval in step for the first activation. Windows Forms timers
        /// reject intervals below 1 with an exception.
        /// </summary>
        [GlobalizedDisplayName("Rendering Interval"), GlobalizedCategory("Properties")]
        [Saveable]
        [DefaultValue(20)]
        public int RenderingInterval
        {
            get
            {
                return m_RenderingTimer.Interval;
            }
            set
            {
                if (m_RenderingTimer.Interval != value)
                {
                    bool active = m_RenderingTimer.Enabled;
                    m_RenderingTimer.Stop();
                    m_RenderingTimer.Interval = value;
                    m_RenderingInterval = value;
                    if (active)
                    {
                        m_RenderingTimer.Start();
                    }
                }
            }
        }


        /// <summary>
        /// Values outside 1000 to 600000 ms are ignored without error; accepted values update both
        /// the stored field and the timer.
        /// </summary>
        [GlobalizedDisplayName("Suspending Interval"), GlobalizedCategory("Properties")]
        [Saveable]
        [DefaultValue(30000)]
        public int SuspendingInterval
        {
            get
            {
                return m_SuspeningTimer.Interval;
            }

            set
            {
                if (value < 1000 || value > 600000) return;   // between 1 sec and 10 min.
                m_SuspendingInterval = value;
                m_SuspeningTimer.Interval = value;
            }
        }

        #endregion

        #region Event Handlers



        /// <summary>
        /// Ticks are ignored while the control has no parent form. When the core connection is not
        /// OK, rendering stops and is marked for restart on connect; otherwise the scroller
        /// advances one frame.
        /// </summary>
        private void RenderingTimer_Tick(object sender, EventArgs e)
        {
            if (this.ParentForm == null)
            {
                return;
            }

            ConnectionStatus cs = CoreClient.GetConnectionStatus();
            if (cs != ConnectionStatus.OK)
            {
                m_RenderingTimer.Stop();
                m_StartRenderingOnConnect = true;
                return;
            }

            m_Scroller.OnRenderingTimer();
        }

        /// <summary>
        /// After a successful connect, rendering is resumed if a tick stopped it for a lost
        /// connection. The resume is posted with BeginInvoke when off the UI thread, so the Windows
        /// Forms timers are started there without blocking the caller.
        /// </summary>
        protected override bool OnConnectToCore()
        {
            if (base.OnConnectToCore())
            {
                if (m_StartRenderingOnConnect)
                {
                    if (MziGui.Application.AceBar.InvokeRequired)
                    {
                        System.Action act = () =>
                        {
                            ResumeRendering();
                        };
                        MziGui.Application.AceBar.BeginInvoke(act);
                        return true;
                    }

                    ResumeRendering();
                }
                return true;
            }

            return false;
        }
        #endregion

        /// <summary>
        /// Handles the command names produced by GetFieldsToDelete, GetAllFields and
        /// GetHitItemToDelete, with parm carrying the field symbol. Empty commands are ignored and
        /// unknown ones go to the base class.
        /// </summary>
        public override void MenuClick(string component, string cmd, string parm)
        {
            if (string.IsNullOrEmpty(cmd))
            {
                return;
            }
            if (cmd == "DeleteField")
            {
                RemoveField(parm);
                return;
            }
            if (cmd == "ColumnProperties")
            {
                ColumnProperties(parm);
                return;
            }

            // The selection is cleared after deleting so later commands cannot act on the removed
            // item.
            if (cmd == "DeleteHitItem" && m_HitItem != null)
            {
                DeleteItem(m_HitItem.Item);
                m_HitItem = null;
                return;
            }
            base.MenuClick(component, cmd, parm);
        }

        /// <summary>
        /// Builds one menu entry per field except "name", matched case-insensitively. Each entry
        /// holds a name, a command and a text. Ids count only the listed fields, so with fields
        /// [name, last_known] the only entry is "GetFieldsToDelete0" with command
        /// "DeleteField(last_known)".
        /// </summary>
        protected AocAttribsList GetFieldsToDelete()
        {
            int i = 0;
            AocAttribsList l = new AocAttribsList();
            foreach (FieldInfo item in FieldInfoList)
            {
                if (item.Symbol.Equals("name", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                Dictionary<string, object> a = new Dictionary<string, object>();
                string id = string.Format("GetFieldsToDelete{0}", (object)i);
                string command = string.Format("DeleteField({0})", (object)item.Symbol);
                a.Add("name", id);
                a.Add("command", command);
                a.Add("text", item.Name);
                l.Add(a);
                i++;
            }

            return l;
        }

        /// <summary>
        /// Like GetFieldsToDelete but lists every field, including "name", each with a
        /// "ColumnProperties(symbol)" command.
        /// </summary>
        protected AocAttribsList GetAllFields()
        {
            int i = 0;
            AocAttribsList l = new AocAttribsList();
            foreach (FieldInfo item in FieldInfoList)
            {
                Dictionary<string, object> a = new Dictionary<string, object>();
                string id = string.Format("GetAllFields{0}", (object)i);
                string command = string.Format("ColumnProperties({0})", (object)item.Symbol);
                a.Add("name", id);
                a.Add("command", command);
                a.Add("text", item.Name);
                l.Add(a);
                i++;
            }

            return l;
        }

        /// <summary>
        /// Returns an empty list when nothing is selected; otherwise a single "DeleteHitItem" entry
        /// naming the selected item.
        /// </summary>
        protected AocAttribsList GetHitItemToDelete()
        {
            AocAttribsList l = new AocAttribsList();
            if (m_HitItem == null)
            {
                return l;
            }

            Dictionary<string, object> a = new Dictionary<string, object>();
            string id = "GetHitItemToDelete";
            string command = string.Format("DeleteHitItem({0})", (object)m_HitItem.Item.Symbol);
            a.Add("name", id);
            a.Add("command", command);
            a.Add("text", "מחק נייר " + m_HitItem.Name);
            l.Add(a);
            return l;
        }

        #region IDispose

        /// <summary>
        /// Each timer is stopped before disposal so no tick runs against a disposed scroller. The
        /// references are nulled, and the scroller is disposed last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_RenderingTimer != null)
                {
                    m_RenderingTimer.Stop();
                    m_RenderingTimer.Dispose();
                    m_RenderingTimer = null;
                }

                if (m_SuspeningTimer != null)
                {
                    m_SuspeningTimer.Stop();
                    m_SuspeningTimer.Dispose();
                    m_SuspeningTimer = null;
                }

                if (m_StatusTimer != null)
                {
                    m_StatusTimer.Stop();
                    m_StatusTimer.Dispose();
                    m_StatusTimer = null;
                }

                if (m_Scroller != null)
                {
                    m_Scroller.Dispose();
                }

                m_Scroller = null;


            }

            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Does nothing for a null field or an unchanged format string. Otherwise the field gets a
        /// new formatter, and a new cluster id plus cleared scroller lists make every value show
        /// again in the new format.
        /// </summary>
        public void SetFormat(FieldInfo fi, string format)
        {
            if (fi == null || (fi.Formatter != null && fi.Formatter.FormatString == format))
            {
                return;
            }

            fi.Formatter = new Aoc.Core.Formatter(format);
            Cluster.GetNewClusterId(true);
            m_Scroller.ClearRenderList();
            m_Scroller.ClearDisplayList();
            m_Scroller.Redraw();
        }

        /// <summary>
        /// Clears and redraws the scroller after the base class applies the context, so items built
        /// under the old context are not shown.
        /// </summary>
        public override void SetContext(FieldInfo fi, string context)
        {
            base.SetContext(fi, context);
            m_Scroller.ClearRenderList();
            m_Scroller.ClearDisplayList();
            m_Scroller.Redraw();
        }
    }
}
