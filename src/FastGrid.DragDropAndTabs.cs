/*
 * Handles the grid's drag and drop and its column tabs. Drag-over decides whether a drag may land:
 * a value can be copied into an editable cell, or a row of this same grid can be moved by its name
 * cell. Drop then routes the data three ways: field chains become new tabs, same-grid drags
 * reorder the cluster, and anything else goes to the base drop inside a batch. Tab column lists
 * live on the Cluster and in each tab's stored properties, and every column list change rebuilds
 * the grid columns. Per-index width and width-adjust maps are kept in step with inserts and
 * replacements, and persisted as strings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Aoc;
using Aoc.Core;
using Aoc.CoreClient;
using Aoc.Mvvm;
using Solvelin.Ace;
using Solvelin.Ace.Ref;
using Solvelin.Ace.CoreObjects;
using Solvelin.Ace.Util;
using Solvelin.Web;
using Infragistics.Win.UltraWinTabControl;

namespace Solvelin.Ace.UI
{
    public partial class FastGrid : AceRTControlBase, IFieldObjPropertiesControl, IAutoSaveControl
    {
        protected override void HandleDragOver(object sender, DragEventArgs e)
        {
            // A locked grid refuses every drop before the base handler runs.
            if (this.Locked)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // The base handler runs first. Every early return below leaves the effect as the base
            // handler set it; only the two accepting branches override it.
            base.HandleDragOver (sender, e);

            IDataObject data = e.Data;
            // Only drags that carry a control of this grid's type, and where that control is this
            // very instance, go on to the in-grid checks. HandleBeforeStartDrag registers the
            // source control this way.
            if (!data.GetDataPresent(this.GetType()))
                return;

            AceRTControlBase ctrl = data.GetData(this.GetType()) as AceRTControlBase;
            if (ctrl != this)
                return;                                

            // The hit test stored at drag start gives the source row. The hit test computed below,
            // from the cursor, gives the target row.
            if (!data.GetDataPresent(typeof(DataGridView.HitTestInfo)))
                return;    
           

            DataGridView.HitTestInfo hitTest = data.GetData(typeof(DataGridView.HitTestInfo)) as DataGridView.HitTestInfo;
            if (hitTest == null)
                return;

            int srcRowIndex = hitTest.RowIndex;

            Item dragItem = data.GetData(typeof(Item)) as Item;

            ItemInfo dragItemInfo = data.GetData(typeof(ItemInfo)) as ItemInfo;
            // When both an Item and an ItemInfo are in the data, the ItemInfo is used. The same
            // applies to Field and FieldInfo below.
            if ((object)dragItemInfo != null)
                dragItem = dragItemInfo;

            Field dragField = data.GetData(typeof(Field)) as Field;

            FieldInfo dragFieldInfo = data.GetData(typeof(FieldInfo)) as FieldInfo;

            if ((object)dragFieldInfo != null)
                dragField = dragFieldInfo;            
                        

            // The event's X and Y are screen coordinates, so they are converted to the grid's
            // client space before hit-testing.
            Point p = m_DataGridView.PointToClient(new Point(e.X, e.Y));
            DataGridView.HitTestInfo info = m_DataGridView.HitTest(p.X, p.Y);
            
            FieldInfo currentField = null;
            int columnIndex = info.ColumnIndex;
            // Outside any column the hit test returns a negative index, and currentField stays
            // null, which IsEditableField treats as not editable.
            if (columnIndex >= 0)
            {
                currentField = this.TabColumns[columnIndex];
            }

            int targetRowIndex = info.RowIndex;
            Item targetItem = GetItemByRow(targetRowIndex);
            if ((object)targetItem == null)
                return;

            // Header rows can be neither a target nor a dragged item.
            if (targetItem is ItemHeader)
                return;

            if (dragItem is ItemHeader)
                return;


            // An editable target column accepts the drop from any source row. HandleDragDrop then
            // copies the dragged field's value into that cell instead of moving rows.
            if (IsEditableField(currentField))
            {
                e.Effect = base.DefaultDragDropEffect;
                return;
            }

            // enable drag field among  items

            if (srcRowIndex < 0 || dragItem == null || targetRowIndex < 0 || targetItem == null || srcRowIndex == targetRowIndex)
                return;

            // allow dragging only name fields
            if (dragField == null || dragField.Symbol != "name" || currentField == null || currentField.Symbol != "name")
                return;

            // prevent dragging many items at once
            if (this.m_DataGridView.RowCount > 300)
                return;

            // A header row strictly between source and target blocks the move, so a row never
            // crosses into another section. For example, source row 2 and target row 6 check rows
            // 3, 4 and 5.
            for (int i = (System.Math.Min(srcRowIndex, targetRowIndex) + 1); i < System.Math.Max(srcRowIndex, targetRowIndex); i++ )
            {
                Item item = GetItemByRow(i);
                if ((object)item != null && item is ItemHeader)
                    return;
            }

            // can't move down to the row under it
            if (srcRowIndex == targetRowIndex - 1)
                return;

            // Reached only for a valid reorder of a name cell. ReorderItems performs the move on
            // drop.
            e.Effect = base.DefaultDragDropEffect;

            
        }

        /// <summary>
        /// Checks the cases in a fixed order: field chains first, then a value copy into an
        /// editable cell, then drags that carry a grid control, and finally a generic base drop.
        /// </summary>
        protected override void HandleDragDrop(object sender, DragEventArgs e)
        {
            IDataObject data = e.Data;

            FieldChainList fieldChainList = data.GetData(typeof(FieldChainList)) as FieldChainList;
            // Dropped field chains become new tabs, one tab per chain, and nothing else is done
            // with the data.
            if (fieldChainList != null && fieldChainList.Count > 0)
            {
                this.AddTabs(fieldChainList);
                return;
            }

            Point p = m_DataGridView.PointToClient(new Point(e.X, e.Y));
            DataGridView.HitTestInfo info = m_DataGridView.HitTest(p.X, p.Y);

            // drag fields from cell
            if ((object)info != null && info.ColumnIndex >= 0)
            {
                int columnIndex = info.ColumnIndex;
                FieldInfo currentField = this.TabColumns[columnIndex];
                // Value copy: reads the dragged item's field value through CoreClient and writes
                // it into the same column's field of the item under the cursor. No rows are moved.
                if (IsEditableField(currentField) && data.GetDataPresent(typeof(Item)) && data.GetDataPresent(typeof(Field)))
                {                    
                    Field field = data.GetData(typeof(Field)) as Field;
                    Item item = data.GetData(typeof(Item)) as Item;

                    object value = this.CoreClient.GetData(item, field, null);

                    // fill the destination item
                    Item fi = GetItemByRow(info.RowIndex);
                    if (fi == null)
                        return;
                    UpdateEditableField(fi, currentField, this.Context, value);

                    return;
                }


            }
            
            // A drag from another grid of this type goes to the base drop. A drag from this grid
            // is a row reorder.
            if (data.GetDataPresent(this.GetType()))
            {                
                AceRTControlBase ctrl = data.GetData(this.GetType()) as AceRTControlBase;
                if (ctrl != this)
                {
                    BaseHandleDragDrop(sender, e);
                    return;
                }                

                ReorderItems(e);

                return;
            }

            // The grid is hidden while the generic base drop runs, and its earlier visibility is
            // restored afterwards. An exception from the drop is logged and swallowed, so the
            // restore line still runs.
            bool visible = m_DataGridView.Visible;
            m_DataGridView.Visible = false;

            try
            {
                BaseHandleDragDrop(sender, e);
            }
            catch (Exception ex)
            {
                Logger.WriteError("Exception in FastGrid HandleDragDrop", ex.Message);
            }

            m_DataGridView.Visible = visible;            
        }

        /// <summary>
        /// Each drop override lets the base apply the change, then sets Dirty so the grid counts as
        /// modified.
        /// </summary>
        protected override void DropItems(IDataObject data, bool replace, BridgeAction bridgeAction)
        {
            base.DropItems(data, replace, bridgeAction);
            this.Dirty = true;
        }

        protected override void DropFields(IDataObject data, bool replace, int columnIndex)
        {
            base.DropFields(data, replace, columnIndex);
            this.Dirty = true;
        }

        protected override void DropCluster(string cluster)
        {
            base.DropCluster(cluster);
            this.Dirty = true;
        }

        /// <summary>
        /// Rebuilds the full item order with the source item moved directly before the target row,
        /// then hands it to the Cluster. For rows A, B, C, D, dragging row 0 onto row 2 gives B, A,
        /// C, D, and dragging row 3 onto row 1 gives A, D, B, C.
        /// </summary>
        void ReorderItems(DragEventArgs e)
        {
            IDataObject data = e.Data;

            DataGridView.HitTestInfo srcHit = data.GetData(typeof(DataGridView.HitTestInfo)) as DataGridView.HitTestInfo;
            if (srcHit == null)
                return;

            int srcRowIndex = srcHit.RowIndex;

            Item srcItem = data.GetData(typeof(Item)) as Item;

            ItemInfo srcItemInfo = data.GetData(typeof(ItemInfo)) as ItemInfo;
            if ((object)srcItemInfo != null)
                srcItem = srcItemInfo;


            Point p = m_DataGridView.PointToClient(new Point(e.X, e.Y));
            DataGridView.HitTestInfo info = m_DataGridView.HitTest(p.X, p.Y);
            int targetRowIndex = info.RowIndex;
            Item targetItem = GetItemByRow(targetRowIndex);
            if ((object)targetItem == null)
                return;

            if (targetItem is ItemHeader)
                return;

            // Repeats the drag-over checks, since the drop position is read again from the cursor.
            if (srcRowIndex < 0 || targetRowIndex < 0 || srcRowIndex == targetRowIndex)
                return;


            ItemList items = new ItemList();

            // Header rows, empty rows and the source row are skipped, so only real items reach the
            // new order.
            for (int i = 0; i < m_DataGridView.RowCount; i++)
            {
                if (i == srcRowIndex)
                    continue;

                Item item = GetItemByRow(i);
                if (item == null)
                    continue;

                if (item is ItemHeader)
                    continue;

                // A footer row is never put into the list. When the target is the footer, the
                // source item takes its place, which moves it to the end of its section.
                if (item is ItemFooter)
                {
                    if (i == targetRowIndex)
                        items.Add(srcItem);
                    continue;
                }

                if (i == targetRowIndex)
                {
                    items.Add(srcItem);
                }

                items.Add(item);
            }

            // After the new order is applied, listeners are notified and the cluster id is
            // refreshed.
            this.Cluster.Reorder(items);

            OnClusterChanged();
            RefreshClusterId();
        }

        /// <summary>
        /// Wraps the base drop in batch mode. Before the drop it notes whether the cluster was
        /// empty, so that it can act on the first items ever dropped.
        /// </summary>
        void BaseHandleDragDrop(object sender, DragEventArgs e)
        {
            this.StartBatchMode();

            bool isClusterEmpty = this.IsItemClusterEmpty();
            if (isClusterEmpty)
            {
                ItemList items = e.Data.GetData(typeof(ItemList)) as ItemList;
                // A single dropped item whose symbol is "#" on an empty grid switches the context
                // cluster type to DynamicProfile before the base drop runs.
                if ((object)items != null && items.Count == 1 && (object)items[0] != null && items[0].Symbol == "#")
                {
                    this.m_ContextClusterType = ContextClusterType.DynamicProfile;
                }
            }

            base.HandleDragDrop(sender, e);

            // for empty cluster - convert default columns (time + name) to default profile columns
            if (isClusterEmpty && !IsItemClusterEmpty() && ContainsOnlyDefaultTabsAndFields())
            {
                this.AddTabs(GetDefaultFields());
            }

            this.EndBatchMode();
        }

        bool ContainsOnlyDefaultTabsAndFields()
        {
            // Compares only counts, so any single tab with as many columns as the defaults counts
            // as default; a grid with no tab yet holds just the default columns.
            return TabCount <= 1 && TabColumns.Count == m_DefaultColumns.Count;
        }

        /// <summary>
        /// Empty means the Cluster has no elements at all, whether items or other kinds.
        /// </summary>
        bool IsItemClusterEmpty()
        {
            return Cluster.Elements.Count == 0;
        }

        /// <summary>
        /// A cluster drag is never also treated as a field drag, so a dragged whole grid does not
        /// add columns.
        /// </summary>
        public override bool IsDragDropFieldKind(IDataObject data)
        {
            if (IsDragDropClusterKind(data))
                return false;

            return base.IsDragDropFieldKind(data);
        }

        /// <summary>
        /// Converts screen coordinates into this control's client space and hit-tests the grid. Any
        /// negative column index is returned as -1.
        /// </summary>
        protected override int GetColumnIndexFromPoint(int x, int y)
        {
            Point p = this.PointToClient(new Point(x, y));
            DataGridView.HitTestInfo info = m_DataGridView.HitTest(p.X, p.Y);
            int columnIndex = info.ColumnIndex;
            if (columnIndex < 0)
                return -1;

            return columnIndex;

        }

        /// <summary>
        /// Takes the item type and view type from the first item element that CoreClient can
        /// resolve. If none resolves, type Rt and an empty view type are used to look up the
        /// defaults.
        /// </summary>
        FieldChainList GetDefaultFields()
        {
            ItemType type = ItemType.Rt;
            string viewType = "";

            List<ClusterElement> elements = this.Cluster.GetAllItems();
            foreach (ClusterElement element in elements)
            {
                if (element.Kind == ClusterElementKind.Item)
                {
                    ItemInfo info = CoreClient.GetItemInfo(element.Symbol);
                    if ((object)info != null)
                    {
                        type = info.ItemType;
                        viewType = info.ViewType;
                        break;
                    }
                }
            }

            return AceBase.GetDefaultFields(type, viewType);
        }


        /// <summary>
        /// Collects the objects for a drag starting at pt, in grid client coordinates. It gathers
        /// the selected item, column and context, then the hit test at pt.
        /// </summary>
        protected virtual void GetDragData(Point pt, out List<object> data)
        {
            data = new List<object>();
            
            if (this.SelectedItem != null)
            {
                // make a copy to preserve a item's symbol with a context

                if (this.SelectedItem is ClientItem)
                {
                    data.Add(new Item(this.SelectedItem.NoContextSymbol));
                }
                else
                {
                    data.Add(this.SelectedItem);
                }
            }

            if ((object)this.SelectedColumn != null)
            {
                data.Add(this.SelectedColumn);
            }

            if ((object)this.Context != null)
            {
                data.Add(this.Context);
            }

            DataGridView.HitTestInfo hitTest = m_DataGridView.HitTest(pt.X, pt.Y);
            // The hit test is always added, because drop handlers read the source row from it.
            data.Add(hitTest);

            if (hitTest.RowIndex < 0)
                return;

            Item item = GetItemByRow(hitTest.RowIndex);
            // A drag from a row header also carries that row's item, unless it is already present,
            // and a clone of the current columns, so the whole row can be dropped elsewhere.
            if (hitTest.Type == DataGridViewHitTestType.RowHeader)
            {
                if ((object)item != null && !data.Contains(item))
                    data.Add(item);

                FieldInfoList columns = this.TabColumns.Clone() as FieldInfoList;
                data.Add(columns);
            }
        }

        /// <summary>
        /// Builds the drag payload before a drag starts. Drags from outside the client area are
        /// cancelled.
        /// </summary>
        protected void HandleBeforeStartDrag(object sender, DragSourceHelperEventArgs e)
        {
            if (!IsInClientArea(e.Location))
            {
                e.Cancel = true;
                return;
            }

            // A drag from the whole-grid location carries the cluster as text plus this control,
            // and nothing else.
            if (IsAllGridDragLocation(e.Location))
            {
                DataObject clusterData = new DataObject();                                

                clusterData.SetData("Cluster", this.Cluster.ToString());

                clusterData.SetData(this);

                e.Data = clusterData;
                e.DragSource = this;    
                
                return;
            }

            List<object> dragData;
            GetDragData(e.Location, out dragData);

            if (dragData.Count == 0)
            {
                e.Cancel = true;
                return;
            }

            ItemFooter footer = null;
            ItemList items = new ItemList();
            List<object> objects = new List<object>();
            // Sorts the gathered objects into three groups: a footer, the items, and all other
            // objects. Each FieldInfo also adds a Field built from its FullSymbol, so targets that
            // expect a Field can read it.
            foreach (object dataObj in dragData)
            {
                Item item = dataObj as Item;
                if ((object)item != null)
                {
                    if (item is ItemFooter)
                    {
                        footer = item as ItemFooter;
                    }
                    else
                    {
                        items.Add(item);
                    }
                }
                else
                {
                    objects.Add(dataObj);

                    // if this is a field info, convert it to a field
                    FieldInfo fieldInfo = dataObj as FieldInfo;
                    if ((object)fieldInfo != null)
                    {
                        objects.Add(new Field(fieldInfo.FullSymbol));
                    }
                }
            }

            DataObject data = new DataObject();

            if (footer != null)
            {
                data.SetData(typeof(ItemFooter), footer);
            }

            // When items are present, the data object built by CommonDragArgs.MakeData replaces
            // the one created above.
            if (items.Count > 0)
            {
                data = CommonDragArgs.MakeData(items);
            }

            // Each remaining object is stored under its runtime type. A later object of the same
            // type overwrites an earlier one.
            foreach (object dataObj in objects)
            {
                data.SetData(dataObj.GetType(), dataObj);
            }


            // Registering the control under its own type lets HandleDragOver and HandleDragDrop
            // recognise a drag that started in this grid.
            data.SetData(this);


            e.Data = data;
            e.DragSource = this;
        }



        [System.ComponentModel.DisplayName("עמודות נוכחיות"), AceObject]
        public FieldInfoList TabColumns
        {
            // The columns are the Cluster's own list, so changes through this property act
            // directly on the Cluster.
            get 
            {

                return Cluster.Columns;                
            }
            set 
            {
                // Setting the same list reference, or null, does nothing.
                if (this.TabColumns == value)
                    return;

                if (value == null)
                    return;                

                InternalSetColumns(value);                
            }
        }

        /// <summary>
        /// Runs on the AceBar's thread: when called from another thread, it re-invokes itself there
        /// with Invoke and returns.
        /// </summary>
        void InternalSetColumns(FieldInfoList columns)
        {
            XMziBar bar = AceBase.Application.AceBar;
            if (bar != null && bar.InvokeRequired)
            {
                Action action = () => InternalSetColumns(columns);

                bar.Invoke(action);

                return;
            }  
            
            // The stored widths are keyed by column index, so they are dropped when the whole
            // column list changes.
            m_ColumnWidths.Clear();
            m_ColumnWidthAdjust.Clear();

            Cluster.SetColumns(columns);            

            OnTabColumnsChanged();
        }

        // to support persistency
        [TabData()]
        public string TabColumnsAsString
        {
            get { return Aoc.Core.Cluster.FieldInfoListTostring(Cluster.Columns, this.CoreClient); }
            // Clears the columns first, so a value that fails to parse, or throws, leaves the grid
            // with no columns. Unlike the TabColumns setter, this does not call
            // OnTabColumnsChanged.
            set
            {
                Cluster.Columns.Clear();

                try
                {
                    FieldInfoList list = Aoc.Core.Cluster.ParseFieldInfoList(value, this.CoreClient, "");
                    if (list != null)
                        Cluster.Columns.AddRange(list);
                }catch(Exception){}
            }
        }

        [TabData()]
        public string ColumnWidths
        {
            // The format is comma-separated "index:width" pairs, for example "0:80,3:120".
            get { return ColumnWidthsToString(m_ColumnWidths); }
            set 
            {
                // Assigning the current string does not replace the dictionary.
                string old = this.ColumnWidths;
                if (value == old)
                    return;

                m_ColumnWidths = ColumnWidthsFromString(value); 
            }
        }

        [TabData()]
        public string ColumnWidthAdjust
        {
            // The same "index:value" format is used here, but values are width adjustments and may
            // be negative, for example "2:-15".
            get { return ColumnWidthsToString(m_ColumnWidthAdjust); }
            set 
            {
                string old = this.ColumnWidthAdjust;
                if (value == old)
                    return;

                m_ColumnWidthAdjust = ColumnWidthsFromString(value); 
            }
        }
        
        /// <summary>
        /// Pairs are written in the order the dictionary enumerates its keys. A null or empty map
        /// gives an empty string.
        /// </summary>
        string ColumnWidthsToString(Dictionary<int, int> columnWidths)
        {
            string s = "";
            if (columnWidths == null)
                return s;
            foreach (int index in columnWidths.Keys)
            {
                if (s != "")
                    s += ",";
                s += String.Format("{0}:{1}", index, columnWidths[index]);
            }
            return s;
        }

        /// <summary>
        /// Parses "index:value" pairs, with spaces allowed around a pair and a minus sign allowed
        /// only on the value. Each pair that does not match is logged and skipped, including the
        /// single empty piece produced by an empty string. A repeated index keeps its last value,
        /// and a number too large for int makes int.Parse throw.
        /// </summary>
        Dictionary<int, int> ColumnWidthsFromString(string s)
        {
            Dictionary<int, int> dict = new Dictionary<int, int>();
            if (s == null)
                return dict;
            string[] pairs = s.Split(',');
            foreach (string pair in pairs)
            {
                System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(pair, @"^\s*(\d+):(-?\d+)\s*$");
                if (!match.Success)
                {
                    Logger.WriteError("FastGrid: Bad column widths string: {0}", s);
                    continue;
                }
                int index = int.Parse(match.Groups[1].Value);
                int value = int.Parse(match.Groups[2].Value);
                dict[index] = value;
            }
            return dict;
        }

        protected void HandleTabColumnChanged(object sender, EventArgs e)
        {
            OnTabColumnsChanged();
        }

        public void SetTabColumns(FieldInfoList columns)
        {
            this.TabColumns = columns;
        }

        /// <summary>
        /// The default columns are update time and name. Their count is used as the test for a
        /// default tab in AddTabs and ContainsOnlyDefaultTabsAndFields, and AddTab puts them in
        /// front of every new tab's columns.
        /// </summary>
        void CreateDefaultColumns()
        {
            m_DefaultColumns = new FieldInfoList();

            m_DefaultColumns.Add(CoreClient.GetFieldInfo("updatetime"));
            m_DefaultColumns.Add(CoreClient.GetFieldInfo("name"));

        }

        /// <summary>
        /// Adds one unselected tab per chain inside batch mode, then selects the first of the new
        /// tabs.
        /// </summary>
        public void AddTabs(FieldChainList groupList)
        {
            if (this.Locked)
                return;

            if (groupList == null || groupList.Count == 0)
                return;

            this.StartBatchMode();

            // check to delete default tab
            if (this.TabsData.Count > 0)
            {
                FieldInfoList list = null;
                // Reads the first tab's stored columns. A TabColumns property ends the search. A
                // parsed TabColumnsAsString is used only if TabColumns does not come first, and a
                // parse failure is ignored.
                foreach (NamedProperty prop in this.TabsData[0].Properties)
                {
                    if (prop.Name == "TabColumns")
                    {
                        list = prop.Value as FieldInfoList;
                        break;
                    }

                    if (prop.Name == "TabColumnsAsString")
                    {
                        try
                        {
                            FieldInfoList list2 = Aoc.Core.Cluster.ParseFieldInfoList(prop.Value as string, this.CoreClient, "");
                            if (list2 != null)
                                list = list2;
                        }catch (Exception ){}
                    }
                }

                // A first tab whose column count equals the default count counts as the default
                // tab and is removed before the new tabs are added.
                if (list != null && list.Count == m_DefaultColumns.Count)
                    this.RemoveTab(0);
            }

            foreach (FieldChain chain in groupList)
            {
                FieldInfoList list = new FieldInfoList();
                list.AddRange(chain.Content);

                this.AddTab(false, list, chain.Name);
            }

            if (this.TabsData.Count > 0)
            {
                // Re-applies the selected tab's stored properties to the grid.
                this.ApplyProperties(this.TabsData.SelectedTabData.Properties);

                // open the first of added tabs
                if (Parent != null)
                {
                    // The parent's first child is expected to be the tab strip. The first new
                    // tab's index is the total count minus the added count: with 1 existing tab
                    // and 3 added, index 1 is selected.
                    UltraTabSelectionControl ctrl = (Parent.Controls[0] as UltraTabSelectionControl);
                    if (ctrl != null)
                        ctrl.SelectedIndex = this.TabsData.Count - groupList.Count;
                }

            }
            this.EndBatchMode();
        }


        /// <summary>
        /// After the base adds the tab, the new last tab's stored column properties are overwritten
        /// with the default columns followed by the given list. Each property gets its own clone,
        /// so the tab data does not share a list with the cluster.
        /// </summary>
        public override void AddTab(bool select, object olist, string tabCaption)
        {
            if (this.Locked)
                return;

            FieldInfoList list = olist as FieldInfoList;
            base.AddTab(select, list, tabCaption);

            FieldInfoList clone = m_DefaultColumns.Clone() as FieldInfoList;
            if (list != null)
                clone.AddRange(list);
            foreach (NamedProperty prop in this.TabsData[this.TabsData.Count - 1].Properties)
            {
                if (prop.Name == "TabColumns")
                {
                    prop.Value = clone.Clone() as FieldInfoList;
                }
                else if (prop.Name == "TabColumnsAsString")
                {
                    prop.Value = Aoc.Core.Cluster.FieldInfoListTostring(clone.Clone() as FieldInfoList, this.CoreClient);
                }
            }

            // Only a selected tab's columns are pushed to the Cluster and trigger a rebuild.
            if (select)
            {                
                Cluster.SetColumns(clone);
                OnTabColumnsChanged();
            }
        }

        protected override string GetDefaultTabCaption()
        {
            return Locale.GetString("מסחר");
        }

        /// <summary>
        /// Keeps the index-keyed width maps aligned after fieldInfoList is inserted at index. With
        /// index -1 the maps are left unchanged.
        /// </summary>
        protected override void OnInsertFields(int index, FieldInfoList fieldInfoList)
        {
            base.OnInsertFields(index, fieldInfoList);

            // adjust data grid column widths
            if (index != -1)
            {
                // Moves entries up by the inserted count, starting from the top so none is
                // overwritten before it is read. For 2 fields inserted at index 1, with
                // TabColumns.Count at 7, old keys 1 to 4 move to keys 3 to 6.
                for (int i = TabColumns.Count - 1; i > index && i >= fieldInfoList.Count; i--)
                {
                    int width = 0;
                    if (m_ColumnWidths.TryGetValue(i - fieldInfoList.Count, out width))
                    {
                        m_ColumnWidths[i] = width;
                    }
                    if (m_ColumnWidthAdjust.TryGetValue(i - fieldInfoList.Count, out width))
                    {
                        m_ColumnWidthAdjust[i] = width;
                    }
                }
                // The inserted positions lose any stored width, so RebuildColumns assigns them
                // fresh widths.
                for (int i = 0; i < fieldInfoList.Count; i++)
                {
                    int j = index + i;
                    if (m_ColumnWidths.ContainsKey(j))
                        m_ColumnWidths.Remove(j);
                    if (m_ColumnWidthAdjust.ContainsKey(j))
                        m_ColumnWidthAdjust.Remove(j);
                }
            }

            OnPropertyChanged();
            this.OnTabColumnsChanged();
        }

        /// <summary>
        /// A full replacement invalidates every stored width, so both maps are cleared.
        /// </summary>
        protected override void OnReplaceFields(FieldInfoList fieldInfoList)
        {
            base.OnReplaceFields(fieldInfoList);
            m_ColumnWidths.Clear();
            m_ColumnWidthAdjust.Clear();
            OnPropertyChanged();
            this.OnTabColumnsChanged();
        }


        /// <summary>
        /// After the columns are rebuilt, the view scrolls horizontally to the first column, in
        /// collection order, that is visible and not frozen.
        /// </summary>
        void TabsData_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshClusterId();
            RebuildColumns();
            int minScrollingColumnIndex = -1;
            foreach (DataGridViewColumn column in m_DataGridView.Columns)
            {
                if (!column.Frozen && column.Visible && minScrollingColumnIndex == -1)
                {
                    minScrollingColumnIndex = column.Index;
                }
            }
            if (minScrollingColumnIndex != -1)
                this.m_DataGridView.FirstDisplayedScrollingColumnIndex = minScrollingColumnIndex;
            this.MakeVisibleColumnIndexes();
        }

        /// <summary>
        /// Only sets the flag. RebuildColumns clears it once it has run.
        /// </summary>
        internal void ForceRebuildColumns()
        {
            this.m_NeedRebuildColumns = true;
        }

        /// <summary>
        /// Recreates every grid column from a snapshot of TabColumns, then applies widths, headers,
        /// read-only state and freezing, and finally restores the scroll position and the selected
        /// column.
        /// </summary>
        void RebuildColumns()
        {
            if (m_DataGridView == null)
                return;

            _columnIndeces = null;

            m_IgnoreColumnsReordering = true;
            int firstScrollingColumnIndex = m_DataGridView.FirstDisplayedScrollingColumnIndex;

            var currentField = this.SelectedColumn;

            List<FieldInfo> list;
            using (var l = TimedLock.Lock(this))
            {
                list = new List<FieldInfo>(this.TabColumns);

                // A placeholder column is added and kept as the last column while every other
                // column is removed. New columns are then added for the whole list, and the
                // placeholder is removed. The grid ends with exactly one fresh column per field,
                // and with none when the list is empty.
                m_DataGridView.Columns.Add(new DataGridViewTextBoxColumn());
                while (m_DataGridView.Columns.Count > 1)
                    m_DataGridView.Columns.RemoveAt(m_DataGridView.Columns.Count - 2);
                int extraColumns = list.Count - (m_DataGridView.Columns.Count - 1);
                if (extraColumns > 0)
                {
                    DataGridViewTextBoxColumn[] columns = new DataGridViewTextBoxColumn[extraColumns];
                    for (int i = 0; i < extraColumns; i++)
                    {
                        DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
                        col.SortMode = DataGridViewColumnSortMode.Programmatic;
                        columns[i] = col;
                    }
                    m_DataGridView.Columns.AddRange(columns);
                }
                m_DataGridView.Columns.RemoveAt(m_DataGridView.Columns.Count - 1);
            }                            


            m_DataGridView.SuspendLayout();
            int count = 0;
            foreach (FieldInfo field in list)
            {
                DataGridViewTextBoxColumn col = m_DataGridView.Columns[count++] as DataGridViewTextBoxColumn;
                if (col != null)
                {
                    col.SortMode = DataGridViewColumnSortMode.Programmatic;
                    col.Name = field.Symbol;
                    int width = col.Width;
                    // A nonzero field width is converted to pixels. Otherwise the column's current
                    // width is used.
                    if (field.Width != 0)
                        width = GetColumnWidthInPixels(field.Width);

                    // On the first pass for an index, a saved width turns into an adjustment
                    // against the computed width. For example, saved 120 and computed 100 give
                    // +20. Otherwise the computed width is recorded with a zero adjustment. The
                    // adjustment then stays in effect when the field width changes later.
                    if (!m_ColumnWidthAdjust.ContainsKey(col.Index))
                    {
                        int origWidth;
                        if (m_ColumnWidths.TryGetValue(col.Index, out origWidth))
                        {
                            m_ColumnWidthAdjust[col.Index] = origWidth - width;
                        }
                        else
                        {
                            m_ColumnWidths[col.Index] = width;
                            m_ColumnWidthAdjust[col.Index] = 0;
                        }
                    }
                    width += m_ColumnWidthAdjust[col.Index];

                    if (width != 0 && width != col.Width)
                    {                        
                        // The flag is raised only while the width is assigned here.
                        m_IgnoreColumnSizing = true;
                        col.Width = width;
                        m_IgnoreColumnSizing = false;
                    }
                    col.MinimumWidth = m_MinimumColumnWidth;


                    string header = "";
                    if (field.Header != null)
                    {
                        // A '|' in a header or name becomes a line break. The header also gets its
                        // field context substituted, and the name is used only when the header
                        // comes out empty.
                        header = System.Text.RegularExpressions.Regex.Replace(field.Header, @"\|", "\n");
                        header = AceBase.ReplaceColumnHeaderContext(header, field.Context);
                    }
                    if (header == "" && field.Name != null)
                    {
                        header = System.Text.RegularExpressions.Regex.Replace(field.Name, @"\|", "\n");
                    }

                    string tooltip = header;
                    col.HeaderCell.ToolTipText = tooltip;
                    col.HeaderText = header;

                    col.ReadOnly = !this.IsEditableField(field);                                        
                    // The first m_FrozenColumnsCount columns, by index, are frozen.
                    col.Frozen = (col.Index < m_FrozenColumnsCount);
                }

            }
            m_DataGridView.ResumeLayout();


            {
                // If a pending column to show lies outside the range previously displayed, the
                // view scrolls to it. The pending index is then reset to -1 either way.
                if (firstScrollingColumnIndex >= 0 && firstScrollingColumnIndex < m_DataGridView.ColumnCount)
                {
                    int lastScrollingColumnIndex = firstScrollingColumnIndex + m_DataGridView.DisplayedColumnCount(false);

                    if (m_ColumnIndexToMakeVisible >= 0)
                    {
                        if (m_ColumnIndexToMakeVisible < firstScrollingColumnIndex || m_ColumnIndexToMakeVisible > lastScrollingColumnIndex)
                            firstScrollingColumnIndex = m_ColumnIndexToMakeVisible;
                    }
                    m_ColumnIndexToMakeVisible = -1;

                    m_DataGridView.FirstDisplayedScrollingColumnIndex = firstScrollingColumnIndex;
                }

                if (currentField != null)
                    this.SelectedColumn = currentField;

                m_IgnoreColumnsReordering = false;

                this.MakeVisibleColumnIndexes();
                // Header height is recomputed because the new captions may have a different number
                // of lines.
                this.SetColumnHeadersHeight();

                m_NeedRebuildColumns = false;

                m_DataGridView.AllowUserToOrderColumns = true;
            }

        }


        /// <summary>
        /// A null field, such as the one for a position outside any column, counts as not editable.
        /// </summary>
        bool IsEditableField(FieldInfo field)
        {
            if (field == null)
                return false;
            return field.IsEditable;            
        }

        /// <summary>
        /// Uses the tallest caption plus 6 pixels, but never less than 20. For example, a two-line
        /// caption measuring 30 pixels gives a height of 36.
        /// </summary>
        void SetColumnHeadersHeight()
        {
            int height = 20;
            DrawStyle style = ((AceControlBase)this.ControlToStyle).GetDrawStyle("ColumnHeader", "");

            for (int i = 0; i < m_DataGridView.ColumnCount; i++)
            {
                string caption = m_DataGridView.Columns[i].HeaderText;

                Size sz = TextRenderer.MeasureText(caption, style.Font);

                int capHeight = sz.Height + 6;
                if (capHeight > height)
                    height = capHeight;
            }

            // display column headers
            m_DataGridView.ColumnHeadersVisible = this.m_DisplayColumnHeaders;

            m_DataGridView.ColumnHeadersHeight = height;
        }

        /// <summary>
        /// Measures the given text, or "0" when it is null or empty, in the control's default draw
        /// style font.
        /// </summary>
        Size GetAvgCharSize(string s)
        {
            if (s == null || s == "")
                s = "0";

            DrawStyle style = ((AceControlBase)this.ControlToStyle).GetDrawStyle();
            return TextRenderer.MeasureText(s, style.Font);
        }
    }
}
