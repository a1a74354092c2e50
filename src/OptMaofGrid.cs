/*
 * Shows an option chain as a call grid and a put grid around a middle strike column, with a
 * synthetic-contract panel below. OptionBranch is resolved to a chain, and CreateCluster turns
 * that chain and the current settings into a query. When the cluster reports items,
 * SetItems(false) fills the call grid, derives each put from its call's ParityOption value and
 * rebuilds the strike column, so row i is the same strike in all three grids. Expirations per
 * chain are cached statically for all instances. Event handlers mirror scrolling, row height and
 * selection across the grids.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.XPath;
using Aoc;
using Aoc.Core;
using Aoc.CoreClient;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using System.Data;
using Solvelin.Ace;


namespace Solvelin.Ace.UI
{
    [AceBridge(AceBridgeType.Both)]
    [Mzi.MziControl("טבלת אופציות מעוף", @"טבלת אופציות", "__maof.png", MziControlUsage.All, "כלים",true)]
    [NeededTool("Solvelin.Ace.UI.FieldChooser")]
    [NeededTool("Solvelin.Ace.UI.ParamChooser")]
    
    public class OptMaofGrid : AceRTControlBase 
    {
        /// <summary>
        /// This cache is shared by every OptMaofGrid and is keyed by chain. Each list holds
        /// expiration dates in ascending order, each tagged "W", "M" or "" by FillExpirations.
        /// GetExp and GetAvailableExpirations read it, and OnHierarchyChanged clears all of it.
        /// </summary>
        private static ConcurrentDictionary<string, List<System.Tuple<DateTime, string>>> m_Expirations = new ConcurrentDictionary<string, List<System.Tuple<DateTime, string>>>();

        private Field m_NameField = new Field("name");
        /// <summary>
        /// These two field symbols feed the BOTTOM and SORTBY clauses that CreateCluster adds when
        /// AtTheMoney is on.
        /// </summary>
        private Field m_DaysTilExpField = new Field("DaysTillExp");
        private Field m_Delta50 = new Field("Delta50");
        
        public OptMaofGrid()
        {
            // InitializeComponent has to run first because it creates tableLayoutPanel and the
            // header labels that InitializeGrids places the grids into. OnSkinChanged runs after
            // both, since it styles controls created by each.
            InitializeComponent();            
            InitializeGrids();
            // The contract panel is shown only when the application property is a bool. It is
            // visible when that bool is true and hidden when it is false; any other value leaves
            // the designer default in place.
            object o = MziGui.Application.GetProperty("istrading");
            if (o is bool)
            {
                this.contractPanel.Visible = (bool)o;
            }
            strikeGrid.GotFocus += new EventHandler(strikeGrid_GotFocus);
            
            //refresh
            this.OnSkinChanged();
            this.SizeChanged += new EventHandler(OptMaofGrid_SizeChanged);

            m_SupportAccount = true;
        }



        void strikeGrid_GotFocus(object sender, EventArgs e)
        {
            // Until a grid row has been selected, focus passes through the strike grid to the put
            // grid. GetActiveItem, by contrast, defaults to the call grid.
            if (this.lastActiveGrid == null) this.lastActiveGrid = this.putGrid;
            lastActiveGrid.Focus();            
        }

        protected override void OnControlActivate(bool firstTime)
        {
            // SetItems copies base.ActiveStatus into Cluster.Enabled. The grids' own ActiveStatus
            // is switched here alongside it so they follow activation of the control.
            base.OnControlActivate(firstTime);
	        this.callGrid.ActiveStatus = true;
            this.putGrid.ActiveStatus = true;
        }

        protected override void OnControlDeactivated()
        {
            base.OnControlDeactivated();
            this.callGrid.ActiveStatus = false;
            this.putGrid.ActiveStatus = false;
        }

        /// <summary>
        /// This method runs in two phases. With createCluster set, it builds a new cluster and
        /// stops; that cluster's item notification then reaches OnClusterItemsChanged, which calls
        /// it again with false to fill the grids. If CreateCluster returns null, the current
        /// Cluster is left in place.
        /// </summary>
        void SetItems(bool createCluster = true)
        {
            ClientCluster cluster;
            if (createCluster)
            {
                cluster = CreateCluster();
                if (cluster == null) return; 
                Cluster = cluster;
            }
            Cluster.Enabled = base.ActiveStatus;

            if (createCluster) return;

            SetStrikesGrid(Cluster);

            ItemList itemsCall = Cluster.GetItems(), itemsPut = new ItemList();
            Field field = CoreClient.GetFieldInfo("ParityOption", "");
            foreach (Item item in itemsCall)
            {
                // Put receives the Parity Option's Call.
                string name = Cluster.GetLastUpdatedValue(item, field);
                // A put that cannot be resolved still gets a placeholder item. This keeps itemsPut
                // exactly as long as itemsCall, so row i in the call grid, the put grid and the
                // strike grid always refers to the same strike.
                if (string.IsNullOrEmpty(name) || CoreResult.IsCoreError(name))
                {
                    name = "empty";
                }
                    

                Item i = new Item(name);
                // When the put symbol carries no view type of its own, it inherits its call's view
                // type.
                if (string.IsNullOrEmpty(i.ViewType))
                    i.ViewType =item.ViewType;

                itemsPut.Add(i);
            }

            callGrid.Cluster.Clear();
            callGrid.Cluster.AddRange(itemsCall);

            putGrid.Cluster.Clear();
            putGrid.Cluster.AddRange(itemsPut);

            // The context is passed to the contract panel before the new call and put lists.
            this.contractPanel.SetContext(this.Context);
            this.contractPanel.SetItems(itemsCall, itemsPut);
        }

        /// <summary>
        /// Returns null when no branch is selected or the branch has no chain, and the caller then
        /// keeps the old cluster. The WHERE clause always includes the name pattern. An expiration
        /// condition is added for every OptionType except the all-expirations choice.
        /// </summary>
        ClientCluster CreateCluster()
        {
            if (m_branchSelectedItem == null)
                return null;

             string query = "SELECT symbol , name , ParityOption";
            string chain = GetChain(m_branchSelectedItem);
            if (String.IsNullOrEmpty(chain))
            {
                Logger.WriteError("Cant get the cluster for OptMaofGrid {0}", m_branchSelectedItem);
                return null;
            }

            if (!m_Expirations.ContainsKey(chain))
            {
                // Fetch all expirations for this chain.
                FillExpirations(chain);
            }

            // FROM
            query += " FROM " + chain;

            
            string where = @"name like ""^(..?)?C""";
            
            string o = m_optionTypeSelectedItem;

            // The first choice maps to "all", which adds no expiration filter. The next two
            // choices collect the first two "W" dates, or only the first "M" date. The fourth
            // combines the two weekly dates with the first monthly date, using OR. The fifth asks
            // for every date on or after the second monthly one.
            if (o == "הכל")
                o = "all";
            else if (o == "שבועיות")
            {
                o = "";
                string d = GetExp(chain, "W");
                if (d != "")
                    o = @"expiration_date="+d;

                d = GetExp(chain, "W",1);
                if (d != "")
                {
                    if (o != "")
                        o += " or ";
                    o += @"expiration_date=" + d;
                }
                    
            }
            else if (o == "קצרות חודשיות")
            {
                string d = GetExp(chain, "M");
                if (d != "")
                    o = @"expiration_date=" + d;
                else
                    o = "";
            }
            else if (o == "קצרות")
            {
                o = "";
                string d = GetExp(chain, "W");
                if (d != "")
                    o = @"expiration_date=" + d;

                d = GetExp(chain, "W", 1);
                if (d != "")
                {
                    if (o != "")
                        o += " or ";
                    o += @"expiration_date=" + d;
                }

                d = GetExp(chain, "M");
                if (d != "")
                {
                    if (o != "")
                        o += " or ";
                    o += @"expiration_date=" + d;
                }              


            }
            else if (o == "ארוכות")
            {
                string d = GetExp(chain, "M",1);
                if (d != "")
                    o = @"expiration_date>=" + d;
                else
                    o = "";
            }
            else
            {
                // Any other OptionType value is placed into the query as a literal expiration
                // date.
                o = "expiration_date=" + o;
            }

            // If "o" is empty, this will stop the query. We need to
            // squelch this, by setting it to a date that doesn't exist.
            if (o == "")
                o = "expiration_date=01/01/1970";

            // For example, two weekly dates D1 and D2 produce: name like "^(..?)?C" and
            // (expiration_date=D1 or expiration_date=D2).
            if (o != "all" && o != "")
            {
                where = @"" + where + " and (" + o + ")";
            }

                 
            query += String.Format(" WHERE {0}", where);



            //AT THE MONEY
            string exp, cnt;
            // With NumOptionsToShow 3, this appends " BOTTOM 3 Delta50 SORTBY
            // DaysTillExp,exercise_price_nominal", using the symbols of the m_Delta50 and
            // m_DaysTilExpField fields.
            if (AtTheMoney)
            {
                cnt = String.Format(@"{0} {1}", NumOptionsToShow, m_Delta50.Symbol);
                exp = String.Format(@"{0},{1}", m_DaysTilExpField.Symbol, "exercise_price_nominal");
                query += String.Format(@" BOTTOM {0} SORTBY {1}", cnt, exp);
            }

            // Get names (may be another column, for now we still use it as the first column).
            query += " HEADERS none , nototal";

            // Check if we need a context...
            Context c = this.Context;
            // A context with a symbol restricts the query through a quoted CONTEXT clause; with no
            // context symbol, no clause is added.
            if (c != null && !string.IsNullOrEmpty(c.Symbol))
                query += string.Format(@" CONTEXT '{0}'", c.Symbol);

            return CoreClient.CreateCluster(query, this);
        }

        /// <summary>
        /// Reads only the cache and never calls FillExpirations. It returns an empty list when the
        /// asset has no chain or when no OptMaofGrid has cached that chain yet.
        /// </summary>
        public static List<DateTime> GetAvailableExpirations(string asset)
        {
            var expirations = new List<DateTime>();
            string chain = GetChain(asset);
            if (chain == "")
                return expirations;

            List<Tuple<DateTime, string>> list;
            if (!m_Expirations.TryGetValue(chain, out list))
                return expirations;

            foreach (var key in list)
                expirations.Add(key.Item1);

            return expirations;                        
        }

        /// <summary>
        /// Fetches the expiration date and name of every option in the chain, in chunks. It reduces
        /// them to one entry per calendar day, sorted by date, and stores the result in
        /// m_Expirations.
        /// </summary>
        void FillExpirations(string chain)
        {
            if (chain == "")
                return;

            // Get the available expirations for that chain, and cache them for quick use.
            // Use the option name to decide if the expiration is weekly or monthly.
            var cells = CoreClient.GetClusterValuesInChunks(String.Format("select expiration_date , name from {0}", chain), 100, 10);
            // On error nothing is cached, so the next GetExp or CreateCluster call for this chain
            // tries to fetch again.
            if (cells.Error != "")
            {
                Logger.WriteError("OptMaofGrid.FillExpirations({0}) - error getting dates ({1})", chain, cells.Error);
                return;
            }


            SortedDictionary<DateTime, string> listExpirations = new SortedDictionary<DateTime,string>();
            
            var dates = new Dictionary<int,DateTime>();
            var names = new Dictionary<int, string>();
            foreach (var o in cells.Cells)
            {
                DateTime expDate;
                // Row 0 is skipped. Column 1 holds the date and column 2 the name, matching the
                // order of the select list.
                if (o.Row == 0)
                    continue;
                
                switch(o.Column)
                {
                    case 1 : 
                        // A row whose date text does not parse is left out of dates. Its name is
                        // still stored, but it is never used, because only rows found in dates are
                        // visited below.
                        if (!DateTime.TryParse(o.Value, out expDate))
                            continue;                        
                        // Dropping the time of day makes options that expire on the same day share
                        // one key.
                        expDate = expDate.Date;
                        dates[o.Row] = expDate;
                        break;

                    case 2 :
                        names[o.Row] = o.Value;
                        break;
                }
            }

            foreach (var row in dates.Keys)
            {
                string type = "";
                string name;
                if (names.TryGetValue(row, out name))
                {
                    // A row whose name compares equal to the rx value is tagged "W", and a row
                    // with any other name is tagged "M". A row without a name is tagged "".
                    if (name == (rx)@" W-\d\s*$")
                        type = "W";
                    else
                        type = "M";
                }

                // When several rows share a date, the row visited last decides that date's tag.
                listExpirations[dates[row]] = type;
            }
            
            // An empty result is not cached, so the chain is queried again on its next use.
            if (listExpirations.Count == 0)
                return;

            {
                List<Tuple<DateTime, string>> list = new List<Tuple<DateTime, string>>();
                foreach (var o in  listExpirations)
                    list.Add(Tuple.Create(o.Key, o.Value));

                // The list is complete before it is stored, so no reader ever sees a partly filled
                // list.
                m_Expirations[chain] = list;
            }
        }


        /// <summary>
        /// Returns the index-th date (zero-based, in ascending order) whose tag equals kind; an
        /// empty kind matches any tag. It returns "" when there is no such date. For example, with
        /// [d1 M, d2 W, d3 W, d4 M], GetExp(chain, "W", 1) returns d3 and GetExp(chain, "M", 1)
        /// returns d4.
        /// </summary>
        string GetExp(string chain, string kind, int index = 0)
        {
            List<Tuple<DateTime, string>> list;
            if (!m_Expirations.TryGetValue(chain, out list))
            {
                // A chain that is not cached yet is filled on demand. If filling leaves the chain
                // uncached, the result is "".
                FillExpirations(chain);
                if (!m_Expirations.TryGetValue(chain, out list))
                    return "";
            }

            if (index < 0)
                return "";

            int passed = 0;
            for (int i = 0; i < list.Count; i++)
            {
                // Check if the kind is different than the type we're asking for.
                if (kind != "")
                    if (list[i].Item2 != kind)
                        continue;                     

                // passed counts only dates of the requested kind, so index skips over dates of any
                // other kind.
                if (index == passed++)
                {
                    DateTime dt = list[i].Item1;
                    // ToShortDateString follows the current culture, so the date literal placed
                    // into the query uses the UI's date format.
                    return dt.Date.ToShortDateString();
                }
            }

            // Nothing.
            return "";
        }

        static string GetChain(string s)
        {
            return CoreClient.Instance.GetBaseAssetChain(s);
        }

        /// <summary>
        /// Given an asset, the chain shows the asset's option branch (as the branch drop-down names
        /// it); an item with no options of its own changes nothing.
        /// </summary>
        protected override bool SetActiveItem(Item item)
        {
            // A locked control, or a null item, gives an empty chain. That matches no branch, so
            // the method returns false and nothing changes.
            string chain = (object)item == null || Locked ? "" : GetChain(item.Symbol);
            // Every available base-asset name is resolved through GetChain until the first one
            // whose chain equals the item's chain. That name becomes OptionBranch, and its setter
            // rebuilds the cluster.
            string branch = CoreClient.GetAvailableBaseAssetsNames().FirstOrDefault(b => chain != "" && GetChain(b) == chain);
            if (branch == null)
                return false;

            OptionBranch = branch;
            return true;
        }

        /// <summary>
        /// Rebuilds the strike column as a one-column table, with one row per cluster item in
        /// cluster order. That order keeps strike row i aligned with row i of the call and put
        /// grids.
        /// </summary>
        void SetStrikesGrid(ClientCluster cluster)
        {            
            DataTable t = new DataTable("Strike");            
            DataColumn colName = t.Columns.Add("מחיר מימוש");
            
            t.Rows.Clear();
            strikeGrid.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.strikeGrid.AllowUserToResizeRows = false;
            this.strikeGrid.MultiSelect = false;
            this.strikeGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            // The header is kept one pixel taller than the put grid's header.
            this.strikeGrid.ColumnHeadersHeight = putGrid.DataGrid.ColumnHeadersHeight + 1;
            this.strikeGrid.RowHeadersVisible = false;
            this.strikeGrid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            this.strikeGrid.BorderStyle = BorderStyle.None;
            strikeGrid.ColumnHeadersDefaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;            
            
            ItemList items = cluster.GetItems();
            int row = 0;
            foreach (Item i in items)
            {
                DataRow curRow = t.NewRow();
                FieldInfo fieldName = CoreClient.GetFieldInfo("name", "");
                string name_str = cluster.GetLastUpdatedValue(i, fieldName);
                if (name_str == null)
                {
                    Logger.WriteWarning("OptMaofGrid.SetStrikesGrid() - no name for option {0}", i);
                    // A missing name is replaced by a placeholder, so a row is still added and the
                    // rows stay aligned.
                    name_str = "C NAN 00";
                }
                string[] name = name_str.Split(' ');
                if (name.Length < 3)
                {
                    Logger.WriteWarning("OptMaofGrid.SetStrikesGrid() - unexpected name {0} for option {1}", name_str, i);
                    curRow[0] = name_str;
                }
                else
                    curRow[0] = name[1] + ' ' + name[2];

                t.Rows.Add(curRow);
                ++row;
            }

            t.DefaultView.AllowEdit = false;
            t.DefaultView.AllowNew = false;
            // Setting the DataSource to null first forces the grid to rebind to the new table.
            strikeGrid.DataSource = null;
            strikeGrid.DataSource = t;
        }

        public override bool Initialize()
        {
            if (!base.Initialize())
                return false;

            // Initialize only starts the first phase of SetItems; the grids fill when the new
            // cluster reports its items.
            SetItems();
            return true;
        }

        /// <summary>
        /// Converts a screen point to this control's client coordinates and tests it against each
        /// grid's display rectangle, offset by that grid's Location. It returns null for the strike
        /// column and for anything outside both grids.
        /// </summary>
        FastGridSimple WhichGrid(Point sp)
        {
            Point p = this.PointToClient(sp);
            var r = callGrid.DisplayRectangle;
            r.Offset(callGrid.Location);
            if (r.Contains(p))
                return this.callGrid;

            r = putGrid.DisplayRectangle;
            r.Offset(putGrid.Location);
            if (r.Contains(p))
                return this.putGrid;

            return null;
        }

        protected override void HandleDragOver(object sender, DragEventArgs e)
        {
            if (this.Locked)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            // A dragged Context is accepted anywhere in the control. Any other data is handed to
            // the grid under the pointer; DragEventArgs coordinates are screen coordinates, which
            // suits WhichGrid.
            if (e.Data.GetDataPresent(typeof(Aoc.Core.Context)))
            {
                e.Effect = DragDropEffects.Move;
                return;
            }


            FastGridSimple grid = WhichGrid(new Point(e.X, e.Y));
            if (grid != null)
                grid.InternalHandleDragOver(sender, e);
        }

        protected override void HandleDragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(Aoc.Core.Context)))
            {
                // A dropped Context goes to the base handling, and OnContextChanged later passes
                // it on to both grids.
                base.HandleDragDrop(sender, e);                
                return;
            }

            FastGridSimple grid = WhichGrid(new Point(e.X, e.Y));
            if (grid != null)
                grid.InternalHandleDragDrop(sender, e);

        }
        
        // Scroll to the first visible scroll point
        void OptMaofGrid_SizeChanged(object sender, EventArgs e)
        {
            // The guard skips the strike grid when the call grid has no start row or the strike
            // grid shows no rows. In either case FirstDisplayedScrollingRowIndex cannot take a row
            // index.
            int idx = callGrid.StartRowIndex;
            if (idx >= 0 && strikeGrid.FirstDisplayedScrollingRowIndex >= 0)
                strikeGrid.FirstDisplayedScrollingRowIndex = idx;
                            
            strikeGrid.Height = putGrid.DataGrid.Height;
        }

        /// <summary>
        /// Creates the call and put grids and wires the handlers that keep the three grids in step.
        /// The call grid goes in column 2 and the put grid in column 0, matching the CallsInRight
        /// default of true, and the call grid reads left-to-right while the put grid reads
        /// right-to-left, so the two mirror each other around the strike column.
        /// </summary>
        void InitializeGrids()
        {
            callGrid = new FastGridSimple();
            callGrid.ControlToStyle = (AceRTControlBase)this;
            callGrid.Text = "Call";
            callGrid.SelectedColumnChanged += new EventHandler(HandleCallGridSelectedColumnChanged);
            callGrid.DataGrid.RowHeightChanged += new DataGridViewRowEventHandler(HandleCallGridRowHeightChanged);

            this.putGrid = new FastGridSimple();            
            this.putGrid.ControlToStyle = (AceRTControlBase)this;
            this.putGrid.SelectedColumnChanged += new System.EventHandler(this.putGrid_SelectedColumnChanged);
            this.putGrid.DataGrid.RowHeightChanged += new System.Windows.Forms.DataGridViewRowEventHandler(this.HandlePutGridRowHeightChanged);            
            this.putGrid.Text = "Put";
            

            // Each grid is initialized after its event handlers are attached and before its layout
            // properties are set.
            callGrid.Initialize();
            
            putGrid.Initialize();
            
            this.putGrid.Margin = new System.Windows.Forms.Padding(0);
            this.callGrid.Margin = new System.Windows.Forms.Padding(0);

            this.callGrid.Dock = DockStyle.Fill;
            this.putGrid.Dock = DockStyle.Fill;
            this.putGrid.DataGrid.ScrollBars = ScrollBars.Vertical;
            this.callGrid.DataGrid.ScrollBars = ScrollBars.Vertical;            
            this.callGrid.DataGrid.RightToLeft = RightToLeft.No;
            this.putGrid.DataGrid.RightToLeft = RightToLeft.Yes;


            this.tableLayoutPanel.Controls.Add(callGrid, 2, 0);
            this.tableLayoutPanel.Controls.Add(putGrid, 0, 0);
            this.tableLayoutPanelHeader.SetColumn(this.putLabel, 0);
            this.tableLayoutPanelHeader.SetColumn(this.callLabel, 1);


            this.putGrid.DataGrid.Scroll += new System.Windows.Forms.ScrollEventHandler(this.PutGridScroll);
            this.putGrid.SelectedRowChanged += new System.EventHandler(this.PutGrid_SelectionChanged);


            this.callGrid.DataGrid.Scroll += new System.Windows.Forms.ScrollEventHandler(this.CallGridScroll);
            this.callGrid.SelectedRowChanged += new System.EventHandler(this.CallGrid_SelectionChanged);
            // A double click on either grid comes here first (synthetic buy/sell), then the grid's own (HandleDoubleClick).
            this.callGrid.DataGrid.DoubleClick += new System.EventHandler(this.HandleDoubleClick);
            this.putGrid.DataGrid.DoubleClick += new System.EventHandler(this.HandleDoubleClick);

            // A context change in either grid becomes this control's Context. OnContextChanged
            // then pushes it to both grids, so the context reaches the other grid too.
            callGrid.ContextChanged += new EventHandler(grid_ContextChanged);
            putGrid.ContextChanged += new EventHandler(grid_ContextChanged);


            // apply default style.
            AceControlsManager.Instance.ApplyDefault(callGrid);
            AceControlsManager.Instance.ApplyDefault(putGrid);

            // strike grid params
            strikeGrid.ScrollBars = ScrollBars.None;
            strikeGrid.AllowDrop = false;
            strikeGrid.EditMode = DataGridViewEditMode.EditProgrammatically;
            strikeGrid.AllowUserToDeleteRows = false;
            strikeGrid.SelectionChanged += new EventHandler(strikeGrid_SelectionChanged);            
            strikeGrid.DoubleClick += new EventHandler(strikeGrid_DoubleClick);
            strikeGrid.ColumnAdded += new DataGridViewColumnEventHandler(strikeGrid_ColumnAdded);            

            // The dispatchers are kept in fields for the whole life of the control.
            m_CallDispatcher = new MouseEventsDispatcher(callGrid, this, MouseEventsDispatcher.Events.All);
            m_PutDispatcher = new MouseEventsDispatcher(putGrid, this, MouseEventsDispatcher.Events.All);
        }


        void grid_ContextChanged(object sender, EventArgs e)
        {
            FastGridSimple grid = sender as FastGridSimple;
            if (grid == null)
                return;

            Context gridContext = grid.Context;
            // When the grid's context already equals this control's Context (both null, or
            // Equals), nothing is assigned.
            if ((gridContext == null && Context == null) ||
                (gridContext != null && gridContext.Equals(Context)))
                return;

            this.Context = gridContext;
        }

        void HandleCallGridRowHeightChanged(object sender, DataGridViewRowEventArgs e)
        {
            // Row heights are copied to the other grid. The strike template height then follows
            // the put grid, and the strike column is rebuilt, because a DataGridView's RowTemplate
            // applies only to rows created after it changes.
            putGrid.RowsHeight = callGrid.RowsHeight;
            putGrid.RowsHeightAdjust = callGrid.RowsHeightAdjust;
            this.strikeGrid.RowTemplate.Height = putGrid.DataGrid.RowTemplate.Height;

            SetStrikesGrid(this.Cluster);
        }

        void HandlePutGridRowHeightChanged(object sender, DataGridViewRowEventArgs e)
        {
            callGrid.RowsHeight = putGrid.RowsHeight;
            callGrid.RowsHeightAdjust = putGrid.RowsHeightAdjust;            
            this.strikeGrid.RowTemplate.Height = putGrid.DataGrid.RowTemplate.Height;

            SetStrikesGrid(this.Cluster);
        }

        void putGrid_SelectedColumnChanged(object sender, EventArgs e)
        {
            // Only one grid keeps a selected column at a time. Clearing the other grid's column
            // raises its own handler, and that handler returns at its null check, so the two do
            // not call each other in a loop.
            if (putGrid.SelectedColumn == null)
                return;

            callGrid.SelectedColumn = null;
        }

        void HandleCallGridSelectedColumnChanged(object sender, EventArgs e)
        {
            if (callGrid.SelectedColumn == null)
                return;

            putGrid.SelectedColumn = null;
        }        



        void CallGrid_SelectionChanged(object sender, EventArgs e)
        {
            // lastActiveGrid records which grid the user last worked in. GetActiveItem, the column
            // menu commands and the selected-column properties all act on that grid.
            this.lastActiveGrid = this.callGrid;
            Sync(AceBridgeSyncName);
            OnControlChanged();
            OnPropertyChanged();
        }

        void PutGrid_SelectionChanged(object sender, EventArgs e)
        {
            this.lastActiveGrid = this.putGrid;            
            Sync(AceBridgeSyncName);
            OnControlChanged();
            OnPropertyChanged();
        }

       void strikeGrid_DoubleClick(object sender , EventArgs e)
       {
           if (strikeGrid.SelectedCells.Count == 0) return;
           DataGridViewCell cell = strikeGrid.SelectedCells[0];
           int curRow = cell.RowIndex;
           // The strike row index is looked up in the call grid, so double-clicking a strike opens
           // the dialog for that row's call.
           Item i = callGrid.GetItemByRow(curRow);
           if (i == null)
               return;

            ShowItemDialog(i, false);
       }

        void strikeGrid_SelectionChanged(object sender, EventArgs e)
        {
            if (strikeGrid.SelectedCells.Count == 0) return;
            DataGridViewCell cell = strikeGrid.SelectedCells[0];
            // Selecting a strike selects the same row index in both grids, which relies on the row
            // alignment that SetItems keeps.
            putGrid.SetSelectedRow(cell.RowIndex);
            callGrid.SetSelectedRow(cell.RowIndex);
            Sync(AceBridgeSyncName);
            OnControlChanged();
            OnPropertyChanged();
        }

        void strikeGrid_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            strikeGrid.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            // The strike column cannot be sorted, because sorting would reorder it away from the
            // rows of the call and put grids.
            e.Column.SortMode = DataGridViewColumnSortMode.NotSortable;
        }

        void CallGridScroll(object sender, ScrollEventArgs e)
        {
            // Only vertical scrolling is mirrored; each grid keeps its own horizontal position.
            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll) return;
            putGrid.StartRowIndex = callGrid.StartRowIndex;
            strikeGrid.FirstDisplayedScrollingRowIndex = callGrid.StartRowIndex;
        }

        void PutGridScroll(object sender, ScrollEventArgs e)
        {
            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll) return;
            callGrid.StartRowIndex = putGrid.StartRowIndex;
            strikeGrid.FirstDisplayedScrollingRowIndex = putGrid.StartRowIndex;
        }


        private bool m_DisplayCallGridRight = true;
        [Saveable]
        [MziProperty(@"Solvelin.Ace.UI.FastGrid.Resources.switch.png;AceControls")]
        [GlobalizedCategory("Properties")]
        [GlobalizedDisplayName("החלף  מיקום טבלאות Call ו Put")]
        [GlobalizedDescription("החלף  מיקום טבלאות Call ו Put")]
        [DefaultValue(true)]
        public bool CallsInRight
        {
            get
            {
                return m_DisplayCallGridRight;
            }

            set
            {
                // Setting the same value does nothing. Any other change asks the user first,
                // unless the control is loading or cloning, and a No answer leaves the layout as
                // it was.
                if (m_DisplayCallGridRight == value)
                    return;

                if (!IsLoading && !m_IsCloning)
                {
                    AceMessageBoxResult res = AceMessageBox.Show(AceMessageBoxButtons.YesNo, AceMessageBoxResult.No, "החלפת מיקום טבלאות", "?Call -ו Put האם ברצונך להחליף בין מיקום הטבלאות");
                    if (res == AceMessageBoxResult.No)
                        return;
                }

                m_DisplayCallGridRight = value;

                // With true, calls go in column 2 (left-to-right) and puts in column 0
                // (right-to-left), and the header's put label moves to column 0. With false, every
                // one of these settings is swapped.
                if (m_DisplayCallGridRight)
                {
                    this.tableLayoutPanel.SetColumn(callGrid, 2);
                    this.tableLayoutPanel.SetColumn(putGrid, 0);
                    this.putGrid.DataGrid.RightToLeft = RightToLeft.Yes;
                    this.callGrid.DataGrid.RightToLeft = RightToLeft.No;
                    this.tableLayoutPanelHeader.SetColumn(this.putLabel, 0);
                    this.tableLayoutPanelHeader.SetColumn(this.callLabel, 1);
                }
                else
                {
                    this.tableLayoutPanel.SetColumn(callGrid, 0);
                    this.tableLayoutPanel.SetColumn(putGrid, 2);
                    this.callGrid.DataGrid.RightToLeft = RightToLeft.Yes;
                    this.putGrid.DataGrid.RightToLeft = RightToLeft.No;
                    this.tableLayoutPanelHeader.SetColumn(this.putLabel, 1);
                    this.tableLayoutPanelHeader.SetColumn(this.callLabel, 0);
                }

                this.tableLayoutPanel.Refresh();
            }
        }

        /// <summary>
        /// Base-asset name chosen from the branch combo. CreateCluster and SetActiveItem resolve it
        /// to a chain through GetChain.
        /// </summary>
        private string m_branchSelectedItem = @"מעו""ף";        
        [Saveable]
        [GlobalizedCategory("Properties")]
        [GlobalizedDisplayName("סוג נכס בסיס")]
        [Editor(typeof(AceToolStripOptionBranchCombo), typeof(ToolStripComboBox))]
        [TypeConverter(typeof(OptionBranchConverter))]
        [Solvelin.Ace.AutoCopy]
        [DefaultValue(@"מעו""ף")]
        [MziProperty(typeof(AceToolStripOptionBranchCombo))]
        public string OptionBranch
        {
            get
            {
                return m_branchSelectedItem;
            }
            set
            {
                if (m_branchSelectedItem != value)
                {
                    m_branchSelectedItem = value;
                    // A null value is stored, but the cluster is not rebuilt and no change is
                    // announced. The strike grid takes focus on every assignment, including one
                    // that changes nothing.
                    if (value != null)
                    {
                        if (!IsLoading)
                        {
                            SetItems();
                        }
                        OnPropertyChanged();
                        OnCaptionChanged();
                    }
                }
                strikeGrid.Focus();
            }
        }

        /// <summary>
        /// CreateCluster compares this value against its fixed choices. A value that matches none
        /// of them is used as a literal expiration date.
        /// </summary>
        private string m_optionTypeSelectedItem = "קצרות חודשיות";
        [Saveable]
        [GlobalizedCategory("Properties")]
        [GlobalizedDisplayName("בחר סוג אופציה")]
        [TypeConverter(typeof(OptionTypeConverter))]
        [Solvelin.Ace.AutoCopy]
        [DefaultValue("קצרות חודשיות")]
        [MziProperty(typeof(AceToolStripOptionTypeCombo))]
        public string OptionType
        {
            get
            {
                return m_optionTypeSelectedItem;
            }
            set
            {
                if (m_optionTypeSelectedItem != value)
                {
                    m_optionTypeSelectedItem = value;
                    if (value != null)
                    {
                        if (!IsLoading)
                        {
                            SetItems();
                        }

                        OnCaptionChanged();
                        OnPropertyChanged();
                    }

                }
                strikeGrid.Focus();
            }
        }

        private int m_NumOptionsToShow = 3;
        [Saveable]
        [MziProperty(typeof(AceToolStripIntegerUpDown), @"כללי")]
        [GlobalizedCategory("Properties")]
        [GlobalizedDisplayName("מס' אופציות בכסף")]
        public int NumOptionsToShow
        {
            get
            {
                return m_NumOptionsToShow;
            } 

            set
            {
                // Values below 1 are ignored. The count is used only while AtTheMoney is on, as
                // the number in the BOTTOM clause.
                if (value < 1)
                    return;

                if (m_NumOptionsToShow == value)
                    return;

                m_NumOptionsToShow = value;
                if (!IsLoading)
                    SetItems();
            }

        }


        private bool m_ATM = false;
        [Saveable]
        [MziProperty(@"Solvelin.Ace.UI.FastGrid.Resources.optionATM.png;AceControls")]
        [DefaultValue(false)]
        [GlobalizedDisplayName("הצג אופציות בכסף")]
        [GlobalizedCategory("Properties")]
        public bool AtTheMoney
        {
            get
            {
                return m_ATM;
            }
            set
            {
                // Turning the flag on or off rebuilds the cluster with or without the
                // BOTTOM/SORTBY clause, unless the control is loading.
                if (m_ATM == value)
                    return;

                m_ATM = value;
                if (!IsLoading)
                    SetItems();
            }
        }

        public override string Caption
        {
            get
            {
                // For example, branch B and type T produce "B T", followed by a space and the
                // account link text when TitleAccountLink returns any.
                string capt = OptionBranch + " " + OptionType;
                string s = TitleAccountLink();
                if (!string.IsNullOrEmpty(s))
                    capt += " " + s;

                return capt;                
            }
        }

        public override Item GetActiveItem()
        {
            if (lastActiveGrid == null)
                lastActiveGrid = callGrid;
            Item i = lastActiveGrid.GetActiveItem();
            return i;
        }

        

        /// <summary>
        /// Set only while Clone copies properties, so that the CallsInRight setter skips its
        /// confirmation dialog.
        /// </summary>
        private bool m_IsCloning;
        protected override void HandleDoubleClick(object sender, EventArgs e)
        {
            FastGridSimple grid;
            // Only double-clicks raised by one of the two grids' DataGrid are handled; a
            // double-click from any other sender is ignored.
            if ((callGrid != null) && (sender == callGrid.DataGrid))
                grid = callGrid;
            else
            {
                if ((putGrid != null) && (sender == putGrid.DataGrid))
                    grid = putGrid;
                else
                    return;
            }

            // Try our handler.
            if (HandleGridDoubleClick(grid))
                return;

            // Use base handling.
            grid.DefaultHandleDoubleClick();            
        }

        /// <summary>
        /// Hit-tests the current mouse position and looks up the clicked column's field. A cell in
        /// one of the two synthetic amount columns starts an order, and any other cell returns
        /// false so the grid's default double-click runs.
        /// </summary>
        bool HandleGridDoubleClick(FastGridSimple grid)
        {
            Point mouse = grid.DataGrid.PointToClient(Control.MousePosition);
            DataGridView.HitTestInfo info = grid.DataGrid.HitTest(mouse.X, mouse.Y);
            if (info.ColumnIndex < 0 || info.RowIndex < 0)
                return false;

            // See if we can get field and item.
            FieldInfoList columns = grid.TabColumns;
            if (info.ColumnIndex < 0 || info.ColumnIndex >=columns.Count)
                return false;

            FieldInfo fi = columns[info.ColumnIndex];
            if (fi == null || fi.Symbol == null)
                return false;

            switch (fi.Symbol)
            {
                case "underlying_synthetic_buy_with_amount" :
                    return BuySellContract(grid, true);
                    
                case "underlying_synthetic_sell_with_amount" :
                    return BuySellContract(grid, false);
            }

            return false;
        }

        bool BuySellContract(FastGridSimple grid, bool buy)
        {            
            // Buying is accepted only from the call grid and selling only from the put grid. Any
            // other combination returns false, so default handling takes over.
            if ((buy && grid != callGrid) || (!buy && grid != PutGrid))
                return false;

            Item call, put;
            ClientCluster callCluster, putCluster;
            // On the sell path, "call" is the put grid's selected item, read from the panel's puts
            // cluster, and "put" is resolved through the calls cluster.
            if (grid == callGrid)
            {
                callCluster = contractPanel.CallsCluster.Cluster;
                putCluster = contractPanel.PutsCluster.Cluster;                
            }
            else
            {
                callCluster = contractPanel.PutsCluster.Cluster;
                putCluster = contractPanel.CallsCluster.Cluster;                
            }

            call = grid.SelectedItem;
            // The second leg is the item whose symbol is stored in the selected item's
            // underlying_synthetic_put field.
            put = new Item(callCluster.GetLastUpdatedValue(call, new Field("underlying_synthetic_put")));

            Item line = buy ? call : put;

            // Once a synthetic column was hit, the method returns true even when a value fails to
            // parse, so the grid's default double-click does not run in that case either.
            string action = buy ? "buy" : "sell";
            // Text that is not a number leaves the order untransmitted.
            decimal prcBuy, prcSell;
            if (!decimal.TryParse(callCluster.GetLastUpdatedValue(call,new Field("ask")), out prcBuy))
                return true;
            if (!decimal.TryParse(putCluster.GetLastUpdatedValue(put, new Field("bid")), out prcSell))
                return true;
            int num;
            if (!int.TryParse(callCluster.GetLastUpdatedValue(call, new Field("underlying_synthetic_"+action+"_amount")), out num))
                return true;
            int maxNum = contractPanel.MaxAmount;
            // The amount is capped by the panel: an amount of 50 with a MaxAmount of 20 sends 20.
            if (num > maxNum)
                num = maxNum;

            // The contract name is always read from the calls cluster for the buy or sell leg,
            // then passed through the panel's GetContractName.
            string name = contractPanel.CallsCluster.Cluster.GetLastUpdatedValue(line, new Field("name"));
            name = contractPanel.GetContractName(name);

            string syntAction = callCluster.GetLastUpdatedValue(call, new Field("underlying_synthetic_" + action));

            contractPanel.TransmitContractOrder(buy, call, prcBuy, put, prcSell, num, 100, name, syntAction, true);

            return true;
        }

        public override object Clone()
        {
            // m_IsCloning wraps the property copies so that copying CallsInRight does not prompt
            // the user.
            OptMaofGrid o = base.Clone() as OptMaofGrid;
            o.m_IsCloning = true;

            o.CallColumns = this.CallColumns;
            o.PutColumns = this.PutColumns;
            o.GrandTotal = GrandTotal;
            o.ShowTotals = ShowTotals;
            o.CallsInRight = CallsInRight;
            o.OptionBranch = OptionBranch;
            o.OptionType = OptionType;
            o.NumOptionsToShow = NumOptionsToShow;
            o.AtTheMoney = AtTheMoney;
            

            o.m_IsCloning = false;
            return o;
        }
        
        [Saveable]
        public string CallColumns
        {
            get
            {
                // The call grid's columns are saved as a string through
                // Cluster.FieldInfoListTostring; PutColumns does the same for the put grid. A null
                // value is ignored when loading.
                return Aoc.Core.Cluster.FieldInfoListTostring(callGrid.TabColumns, CoreClient);                
            }

            set
            {
                if (value == null)
                    return;

                FieldInfoList l = Aoc.Core.Cluster.ParseFieldInfoList(value, this.CoreClient, "");
                callGrid.TabColumns = l;                
            }
        }
        
        [Saveable]
        public string PutColumns
        {
            get
            {
                return Aoc.Core.Cluster.FieldInfoListTostring(putGrid.TabColumns, CoreClient);                
            }

            set
            {
                if (value == null)
                    return;

                FieldInfoList l = Aoc.Core.Cluster.ParseFieldInfoList(value, this.CoreClient, "");
                putGrid.TabColumns = l;
            }
        }

        /// <summary>
        /// A field chosen in the field chooser becomes a column of both grids, each with its own copy.
        /// </summary>
        protected override void SetFieldChooserData(Field previousField, Field newField)
        {
            if (newField == null)
                return;

            callGrid.ChooserResult(previousField, new Field(newField.FullSymbol));
            putGrid.ChooserResult(previousField, new Field(newField.FullSymbol));
        }

        public override bool CanAcceptDragDrop(IDataObject data)
        {
            // Dropped Items are refused; an item reaches this control through SetActiveItem
            // instead.
            Item i = data.GetData(typeof(Aoc.Core.Item)) as Item;
            if (i != null)
                return false;

            return base.CanAcceptDragDrop(data);
        }

        public override void OnClusterItemsChanged()
        {
            XMziBar m_Parent = MziGui.Application.AceBar;
            // Calls from another thread are re-posted to the AceBar's thread with BeginInvoke. The
            // posted call runs this method again, now without needing an invoke, and refills the
            // grids there.
            if (m_Parent != null && m_Parent.InvokeRequired == true)
            {
                Action act = () => OnClusterItemsChanged();
                m_Parent.BeginInvoke(act);
                return;
            }

            base.OnClusterItemsChanged();
            // Runs the second phase of SetItems, which fills the grids from the existing cluster
            // without creating a new one.
            SetItems(false);
            OnPropertyChanged();
        }

        protected override void OnSkinChanged()
        {
            DrawStyle bckGround = GetDrawStyle("");
            DrawStyle titleStyle = GetDrawStyle("Title");
            DrawStyle putTitle = GetDrawStyle("PutTitle");
            DrawStyle callTitle = GetDrawStyle("CallTitle");            
            DrawStyle strikeTitle = GetDrawStyle("StrikeTitle");
            DrawStyle linesStyle = GetDrawStyle("StrikeLines");
            DrawStyle selStyle = GetDrawStyle("Selected");

            this.ForeColor = titleStyle.ForeColor;
            this.BackColor = titleStyle.BackColor;
            this.Font = titleStyle.Font;

            putLabel.BackColor = putTitle.BackColor;
            putLabel.ForeColor = putTitle.ForeColor;
            putLabel.Font = putTitle.Font;

            callLabel.BackColor = callTitle.BackColor;
            callLabel.ForeColor = callTitle.ForeColor;
            callLabel.Font = callTitle.Font;

            DrawStyle drawStyle = base.GetDrawStyle("");            
            putGrid.DataGrid.BackColor = drawStyle.BackColor;
            putGrid.DataGrid.BackgroundColor = drawStyle.BackColor;
            putGrid.DataGrid.ForeColor = drawStyle.ForeColor;
            putGrid.DataGrid.Font = drawStyle.Font;
            putGrid.BackColor = drawStyle.BackColor;
            putGrid.ForeColor = drawStyle.ForeColor;
            putGrid.Font = drawStyle.Font;

            callGrid.DataGrid.BackColor = drawStyle.BackColor;
            callGrid.DataGrid.BackgroundColor = drawStyle.BackColor;
            callGrid.DataGrid.ForeColor = drawStyle.ForeColor;
            callGrid.DataGrid.Font = drawStyle.Font;

            strikeGrid.Font = drawStyle.Font;
            strikeGrid.BackColor = drawStyle.BackColor;
            strikeGrid.BackgroundColor = drawStyle.BackColor;
            strikeGrid.GridColor = linesStyle.ForeColor;
            strikeGrid.ColumnHeadersDefaultCellStyle.BackColor = strikeTitle.BackColor;
            strikeGrid.ColumnHeadersDefaultCellStyle.ForeColor = strikeTitle.ForeColor;
            strikeGrid.ColumnHeadersDefaultCellStyle.SelectionBackColor = strikeTitle.BackColor;
            strikeGrid.ColumnHeadersDefaultCellStyle.SelectionForeColor = strikeTitle.ForeColor;
            strikeGrid.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            strikeGrid.EnableHeadersVisualStyles = false;
            // The strike rows follow the put grid's row height, so each strike lines up with its
            // call and put rows.
            strikeGrid.RowTemplate.Height = putGrid.DataGrid.RowTemplate.Height;
            strikeGrid.RowTemplate.DefaultCellStyle.BackColor = drawStyle.BackColor;
            strikeGrid.RowTemplate.DefaultCellStyle.ForeColor = drawStyle.ForeColor;
            // The strikes' own font (skin style "Strike"), small enough for the text to be drawn in the grids' row height.
            strikeGrid.RowTemplate.DefaultCellStyle.Font = GetDrawStyle("Strike").Font;
            strikeGrid.RowTemplate.DefaultCellStyle.SelectionBackColor = selStyle.BackColor;
            strikeGrid.RowTemplate.DefaultCellStyle.SelectionForeColor = selStyle.ForeColor;
            strikeGrid.RowTemplate.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            strikeGrid.RowTemplate.DefaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            if (strikeGrid.Columns.Count > 0)
            {
                DataGridViewColumn wCol = strikeGrid.Columns[0];
                wCol.DefaultCellStyle.BackColor = drawStyle.BackColor;
                wCol.DefaultCellStyle.ForeColor = drawStyle.ForeColor;
                wCol.DefaultCellStyle.SelectionBackColor = selStyle.BackColor;
                wCol.DefaultCellStyle.SelectionForeColor = selStyle.ForeColor;
                // Rows that already exist get the column style copied in, because the RowTemplate
                // only affects rows created later.
                foreach (DataGridViewRow wRow in strikeGrid.Rows)
                    wRow.Cells[0].Style = wCol.DefaultCellStyle;
            }
        }
        
        protected override void OnContextChanged(Context newContext)
        {
            base.OnContextChanged(newContext);
            // Both grids get the new context, which grid_ContextChanged compares against to avoid
            // assigning it again.
            this.putGrid.Context = newContext;
            this.callGrid.Context = newContext;
        }

        [AceObject]
        public FastGridSimple PutGrid
        {
            get
            {
                return this.putGrid;
            }
        }

        [AceObject]
        public FastGridSimple CallGrid
        {
            get
            {
                return this.callGrid;
            }
        }

        [Saveable]
        [DefaultValue(true)]
        [GlobalizedCategory("Properties")]
        [GlobalizedDisplayName("שורת סיכום כללית")]
        [GlobalizedDescription("הצג שורת סיכום לטבלה כולה")]
        public bool GrandTotal
        {
            get
            {
                // The getter reads only the call grid; the setter writes both grids. ShowTotals
                // works the same way.
                return callGrid.GrandTotal;
            }
            set
            {
                callGrid.GrandTotal = value;
                putGrid.GrandTotal = value;
            }
        }

        [Saveable]
        [DefaultValue(true)]
        [GlobalizedCategory("Properties")]
        [GlobalizedDisplayName("שורות סיכום ענפיות")]
        [GlobalizedDescription("הצג שורות סיכום לכל ענף")]
        public bool ShowTotals
        {
            get
            {
                return callGrid.ShowTotals;
            }
            set
            {
                callGrid.ShowTotals = value;
                putGrid.ShowTotals = value;
            }
        }

        [Saveable]
        [DefaultValue(0)]
        [GlobalizedCategory("Properties")]
        [GlobalizedDisplayName("תוספת מרווח לשורות")]
        [GlobalizedDescription("תוספת בפיקסלים לכל שורה מעבר לגובה המחושב")]
        public int RowsHeightAdjust
        {
            get
            {
                return callGrid.RowsHeightAdjust;
            }
            set
            {
                // Both grids get the new adjustment, and the strike template height is taken from
                // the put grid afterwards.
                callGrid.RowsHeightAdjust = putGrid.RowsHeightAdjust = value;
                this.strikeGrid.RowTemplate.Height = putGrid.DataGrid.RowTemplate.Height;

            }
        }
        protected override bool InternalLoadFromElement()
        {
            // After the base class has loaded, each grid's column list is replaced through
            // SetTabColumns by a new list of FieldInfo objects constructed from the loaded ones. A
            // null list becomes an empty one.
            if (!base.InternalLoadFromElement())
                return false;

            // Put
            FieldInfoList l = putGrid.TabColumns;
            FieldInfoList newL = new FieldInfoList();
            if (l != null)
                foreach (FieldInfo fi in l)
                {
                    FieldInfo myFi = new FieldInfo(fi);                    
                    newL.Add(myFi);
                }
            putGrid.SetTabColumns(newL);

            // Call
            l = callGrid.TabColumns;
            newL = new FieldInfoList();
            if (l != null)
                foreach (FieldInfo fi in l)
                {
                    FieldInfo myFi = new FieldInfo(fi);
                    newL.Add(myFi);
                }
            callGrid.SetTabColumns(newL);

            return true;
        }
        
        protected override string GetMenuComponent(Point at)
        {
            Point scrAt = this.PointToScreen(at);
            // A click on a column header of either grid, or of the strike column, reports
            // "ColumnHeader"; anything else falls back to the base component name.
            FastGridSimple grid = WhichGrid(scrAt);
            if (grid != null)
            {
                Point gridPoint = grid.PointToClient(scrAt);
                DataGridView.HitTestInfo hit = grid.DataGrid.HitTest(gridPoint.X, gridPoint.Y);
                if (hit.Type == DataGridViewHitTestType.ColumnHeader)
                    return "ColumnHeader";
            }
            else
            {
                // Try strike grid.
                Point strikePoint = strikeGrid.PointToClient(scrAt);
                var hit = strikeGrid.HitTest(strikePoint.X, strikePoint.Y);
                if (hit.Type == DataGridViewHitTestType.ColumnHeader)
                    return "ColumnHeader";                
            }

            return base.GetMenuComponent(at);
        }

        protected override void ShowMenu(System.Drawing.Point at)
        {
            FastGridSimple grid = WhichGrid(PointToScreen(at));
            // The grid under the menu point becomes lastActiveGrid, so the column commands chosen
            // from this menu act on that grid.
            if (grid != null)
                this.lastActiveGrid = grid;

            base.ShowMenu(at);
        }

        public override void MenuClick(string component, string cmd, string parm)
        {
            if (cmd == "")
                return;

            // Column commands go to lastActiveGrid. If no grid has been active yet, they fall
            // through to the base handler like every other command, and an empty command is
            // ignored.
            switch (cmd)
            {
                case "DeleteColumn":
                case "RenameColumnCaption":
                case "CopyColumn":
                case "PasteColumn":
                case "ColumnStyleEditor":
                case "ColumnProperties":
                    if (lastActiveGrid != null)
                    {
                        lastActiveGrid.MenuClick(component, cmd, parm);
                        return;
                    }

                    break;
            }

            base.MenuClick(component, cmd, parm);
        }

        public int SelectedColumnIndex
        {
            get
            {
                // These column properties ask lastActiveGrid and return -1, "" or false when no
                // grid has been active yet.
                if (lastActiveGrid == null)
                    return -1;

                return lastActiveGrid.SelectedColumnIndex;
            }
        }

        public string SelectedColumnName
        {
            get
            {
                if (lastActiveGrid == null)
                    return "";

                return lastActiveGrid.SelectedColumnName;
            }
        }

        public bool CanPasteColumn
        {
            get
            {
                if (lastActiveGrid == null)
                    return false;

                return lastActiveGrid.CanPasteColumn;
            }
        }

        public bool HasSelectedColumn
        {
            get
            {
                if (lastActiveGrid == null)
                    return false;

                return lastActiveGrid.HasSelectedColumn;
            }
        }


        private MouseEventsDispatcher m_CallDispatcher;
        private MouseEventsDispatcher m_PutDispatcher;


        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;                
        private FastGridSimple callGrid;
        private FastGridSimple putGrid;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelHeader;
        private System.Windows.Forms.Label callLabel;
        private System.Windows.Forms.Label putLabel;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.DataGridView strikeGrid;
        private SyntheticContractPanel contractPanel;
        /// <summary>
        /// Holds one of the two FastGridSimple grids once set. It stays null until a selection, a
        /// menu or a focus or active-item default assigns it.
        /// </summary>
        public FastGrid lastActiveGrid;

        /// <summary>
        /// Docking follows the order of Controls.Add: the Top header panel and the Bottom contract
        /// panel take their edges, and the Fill table gets the rest. The table's middle column is
        /// 80 pixels wide and holds the strike grid, between two 50% columns.
        /// </summary>
        void  InitializeComponent()
        {
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.strikeGrid = new System.Windows.Forms.DataGridView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.contractPanel = new Solvelin.Ace.UI.SyntheticContractPanel();
            this.tableLayoutPanelHeader = new System.Windows.Forms.TableLayoutPanel();
            this.callLabel = new System.Windows.Forms.Label();
            this.putLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.strikeGrid)).BeginInit();
            this.panel1.SuspendLayout();
            this.tableLayoutPanelHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 3;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.Controls.Add(this.panel2, 1, 0);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 19);
            this.tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 1;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(736, 469);
            this.tableLayoutPanel.TabIndex = 5;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.strikeGrid);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(260, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(80, 519);
            this.panel2.TabIndex = 2;
            // 
            // strikeGrid
            // 
            this.strikeGrid.Dock = System.Windows.Forms.DockStyle.Top;
            this.strikeGrid.Location = new System.Drawing.Point(0, 0);
            this.strikeGrid.MinimumSize = new System.Drawing.Size(15, 0);
            this.strikeGrid.Name = "strikeGrid";
            this.strikeGrid.Size = new System.Drawing.Size(panel2.Width, panel2.Height-12);
            this.strikeGrid.TabIndex = 1;
            this.strikeGrid.RowHeadersVisible = false;            
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tableLayoutPanelHeader);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(736, 19);
            this.panel1.TabIndex = 6;
            // 
            // contractPanel
            // 
            this.contractPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.contractPanel.Location = new System.Drawing.Point(0, 488);
            this.contractPanel.Name = "contractPanel";
            this.contractPanel.Size = new System.Drawing.Size(736, 50);
            this.contractPanel.TabIndex = 0;
            // 
            // tableLayoutPanelHeader
            // 
            this.tableLayoutPanelHeader.ColumnCount = 2;
            this.tableLayoutPanelHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelHeader.Controls.Add(this.callLabel, 0, 0);
            this.tableLayoutPanelHeader.Controls.Add(this.putLabel, 1, 0);
            this.tableLayoutPanelHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelHeader.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelHeader.Name = "tableLayoutPanelHeader";
            this.tableLayoutPanelHeader.RowCount = 1;
            this.tableLayoutPanelHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelHeader.Size = new System.Drawing.Size(736, 19);
            this.tableLayoutPanelHeader.TabIndex = 0;
            // 
            // callLabel
            // 
            this.callLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.callLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.callLabel.Location = new System.Drawing.Point(0, 0);
            this.callLabel.Margin = new System.Windows.Forms.Padding(0);
            this.callLabel.Name = "callLabel";
            this.callLabel.Size = new System.Drawing.Size(300, 19);
            this.callLabel.TabIndex = 0;
            this.callLabel.Text = "CALL";
            this.callLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // putLabel
            // 
            this.putLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.putLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.putLabel.Location = new System.Drawing.Point(300, 0);
            this.putLabel.Margin = new System.Windows.Forms.Padding(0);
            this.putLabel.Name = "putLabel";
            this.putLabel.Size = new System.Drawing.Size(300, 19);
            this.putLabel.TabIndex = 1;
            this.putLabel.Text = "PUT";
            this.putLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // OptMaofGrid
            // 
            this.Controls.Add(this.tableLayoutPanel);
            this.Controls.Add(this.contractPanel);
            this.Controls.Add(this.panel1);
            this.Name = "OptMaofGrid";            
            this.Size = new System.Drawing.Size(736, 538);
            this.tableLayoutPanel.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.strikeGrid)).EndInit();
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanelHeader.ResumeLayout(false);
            this.ResumeLayout(false);            
        }



        public override void OnHierarchyChanged()
        {
            base.OnHierarchyChanged();
            // Changing the hierarchy empties the expiration cache for every chain and every
            // OptMaofGrid, so expirations are fetched again when next needed.
            m_Expirations.Clear();
        }

        
        void cs()
        {
            // Goes through OnClusterItemsChanged, including its move to the UI thread and the
            // refill of the grids.
            OnClusterItemsChanged();
        }
        
		
    }
}
