/*
 * A five-level market-depth control: for each of five levels it shows buy and sell rate, quantity,
 * a thousands value and a percent, each in an LTRTLabel bound to a Bid or Ask field fetched from
 * CoreClient. The labels are bound lazily by InitializeRTLables on the first cluster change, and
 * the base class then runs with the new cluster. Drag events are passed on to the parent control,
 * and skin changes recolour the caption labels from the parent's style. A double click on any
 * value label is mapped back to that label's field, which is handed to the owning feed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Solvelin.Ace.UI;
using Aoc.Core;
using Aoc.Core.Interfaces;
using Aoc.Core.Data;
using Aoc.Collection;
using Aoc.Core.Log;
using Aoc.UI;
using Solvelin.Ace.Objects;
using Solvelin.LiveTrader.CoreClient;
using Skin.NET;
using Solvelin.Ace.Objects.Colors;
using Solvelin.LiveTrader.Assets;

using Infragistics.Win.UltraWinGrid;


namespace Solvelin.Ace.UI
{
    /// <summary>
    /// Registration metadata: two captions, an icon file name and a data usage category.
    /// </summary>
    [MziControl("פקודות", "פקודות", "__Orders.png", MziControlUsage.Data)]
    public class LTRTBook : LTRTDetailsBase
    {
        /// <summary>
        /// Receives the field of a double-clicked value label in HandleDoubleClick; may be null, in
        /// which case double clicks do nothing.
        /// </summary>
        private OrderFeedBase m_Owner;
        private Aoc.Core.Formatter m_numberThousandFormatter = new Aoc.Core.Formatter();
        /// <summary>
        /// Disposed with this control when disposing is true.
        /// </summary>
        IContainer components;
        /// <summary>
        /// Value labels follow the pattern side, column and level (1 to 5); caption labels are the
        /// LTLabel fields below.
        /// </summary>
        private LTRTLabel thousandSell3RTLable;
        private LTRTLabel percentSell3RTLable;
        private LTRTLabel thousandSell2RTLable;
        private LTRTLabel percentBuy3RTLable;
        private LTRTLabel thousandSell1RTLable;
        private LTRTLabel percentSell2RTLable;
        private LTRTLabel thousandBuy3RTLable;
        private LTRTLabel percentSell1RTLable;
        private LTRTLabel percentBuy2RTLable;
        private LTRTLabel sellQuantity3RTLable;
        private LTRTLabel percentBuy1RTLable;
        private LTRTLabel thousandBuy2RTLable;
        private LTRTLabel sellRate3RTLable;
        private LTRTLabel thousandBuy1RTLable;
        private LTRTLabel sellQuantity2RTLable;
        private LTRTLabel buyQuantity3RTLable;
        private LTRTLabel sellQuantity1RTLable;
        private LTRTLabel sellRate2RTLable;
        private LTRTLabel sellRate1RTLable;
        private LTRTLabel buyQuantity2RTLable;
        private LTRTLabel buyQuantity1RTLable;
        private LTRTLabel buyRate3RTLable;
        private LTRTLabel buyRate2RTLable;
        private LTRTLabel buyRate1RTLable;
        private LTLabel caplabel11;
        private LTLabel caplabel13;
        private LTLabel caplabel1;
        private LTLabel caplabel2;
        private LTLabel caplabel46;
        private LTLabel caplabel45;
        private LTLabel capquantitySellLable;
        private LTLabel capquantityBuyLable;
        private LTRTLabel thousandSell4RTLable;
        private LTRTLabel percentSell4RTLable;
        private LTRTLabel percentBuy4RTLable;
        private LTRTLabel thousandBuy4RTLable;
        private LTRTLabel sellQuantity4RTLable;
        private LTRTLabel sellRate4RTLable;
        private LTRTLabel buyQuantity4RTLable;
        private LTRTLabel buyRate4RTLable;
        private LTRTLabel thousandSell5RTLable;
        private LTRTLabel percentSell5RTLable;
        private LTRTLabel percentBuy5RTLable;
        private LTRTLabel thousandBuy5RTLable;
        private LTRTLabel sellQuantity5RTLable;
        private LTRTLabel sellRate5RTLable;
        private LTRTLabel buyQuantity5RTLable;
        private LTRTLabel buyRate5RTLable;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="owner">Orders details object owner</param>
        public LTRTBook(OrderFeedBase owner)
        {
            InitializeComponent();
            // The book works on a single item rather than a list.
            this.IsSingleItem = true;
            this.DragDrop += new DragEventHandler(LTRTBook_DragDrop);
            this.DragEnter += new DragEventHandler(LTRTBook_DragEnter);
            this.DragLeave += new EventHandler(LTRTBook_DragLeave);
            this.DragOver += new DragEventHandler(LTRTBook_DragOver);
            this.BackColor = Color.Transparent;
            this.LTPanel.BackColor = Color.Transparent;
            // caplabel13 gets no transparent back colour in InitializeComponent, unlike caplabel1,
            // 2, 45 and 46.
            this.caplabel13.BackColor = Color.Transparent;
            this.m_Owner = owner;
            // A double click on a price (a label of the book) is the book's double click, at that point.
            foreach (LTRTLabel l in Labels)
                l.MouseDoubleClick += (s, e) => { Point p = PointToClient(((Control)s).PointToScreen(e.Location)); OnDoubleClick(new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, 0)); };
        }

        /// <summary>
        /// Each drag handler passes the event to the parent only when the parent is an
        /// AceControlBase; with any other parent the event is dropped.
        /// </summary>
        void LTRTBook_DragOver(object sender, DragEventArgs e)
        {
            AceControlBase parentControlBase = this.Parent as AceControlBase;
            if (parentControlBase != null)
            {
                DragEventsDispatcher.DispatchDragOver(this, parentControlBase, e);
            }
        }

        void LTRTBook_DragLeave(object sender, EventArgs e)
        {
            AceControlBase parentControlBase = this.Parent as AceControlBase;
            if (parentControlBase != null)
            {
                DragEventsDispatcher.DispatchDragLeave(this, parentControlBase, e);
            }
        }

        void LTRTBook_DragEnter(object sender, DragEventArgs e)
        {
            AceControlBase parentControlBase = this.Parent as AceControlBase;
            if (parentControlBase != null)
            {
                DragEventsDispatcher.DispatchDragEnter(this, parentControlBase, e);
            }
        }

        void LTRTBook_DragDrop(object sender, DragEventArgs e)
        {
            AceControlBase parentControlBase = this.Parent as AceControlBase;
            if (parentControlBase != null)
            {
                DragEventsDispatcher.DispatchDragDrop(this, parentControlBase, e);
            }
        }

        /// <summary>
        /// Initialize RTLables using fields
        /// </summary>
        public override void InitializeRTLables()
        {
            //get fields
            buyRate1RTLable.Field=CoreClient.GetFieldInfo("Bid", "");
            // Level 1 uses the bare key ("Bid", "Ask", "Bidq") and levels 2 to 5 append the level
            // digit, so a level added here needs its label created, placed and bound in step.
            buyRate2RTLable.Field=CoreClient.GetFieldInfo("Bid2", "");
            buyRate3RTLable.Field=CoreClient.GetFieldInfo("Bid3", "");
            buyRate4RTLable.Field = CoreClient.GetFieldInfo("Bid4", "");
            buyRate5RTLable.Field = CoreClient.GetFieldInfo("Bid5", "");
            sellRate1RTLable.Field = CoreClient.GetFieldInfo("Ask", "");
            sellRate2RTLable.Field = CoreClient.GetFieldInfo("Ask2", "");
            sellRate3RTLable.Field = CoreClient.GetFieldInfo("Ask3", "");
            sellRate4RTLable.Field = CoreClient.GetFieldInfo("Ask4", "");
            sellRate5RTLable.Field = CoreClient.GetFieldInfo("Ask5", "");
            sellQuantity1RTLable.Field = CoreClient.GetFieldInfo("Askq", "");
            sellQuantity2RTLable.Field = CoreClient.GetFieldInfo("Askq2", "");
            sellQuantity3RTLable.Field = CoreClient.GetFieldInfo("Askq3", "");
            sellQuantity4RTLable.Field = CoreClient.GetFieldInfo("Askq4", "");
            sellQuantity5RTLable.Field = CoreClient.GetFieldInfo("Askq5", "");

            buyQuantity1RTLable.Field = CoreClient.GetFieldInfo("Bidq", "");
            buyQuantity2RTLable.Field = CoreClient.GetFieldInfo("Bidq2", "");
            buyQuantity3RTLable.Field = CoreClient.GetFieldInfo("Bidq3", "");
            buyQuantity4RTLable.Field = CoreClient.GetFieldInfo("Bidq4", "");
            buyQuantity5RTLable.Field = CoreClient.GetFieldInfo("Bidq5", "");

            // Percent and thousands fields use lower-case keys, with the level digit after
            // "ask"/"bid" and before the suffix.
            percentSell1RTLable.Field = CoreClient.GetFieldInfo("ask_pcg", "");
            percentSell2RTLable.Field = CoreClient.GetFieldInfo("ask2_pcg", "");
            percentSell3RTLable.Field = CoreClient.GetFieldInfo("ask3_pcg", "");
            percentSell4RTLable.Field = CoreClient.GetFieldInfo("ask4_pcg", "");
            percentSell5RTLable.Field = CoreClient.GetFieldInfo("ask5_pcg", "");


            percentBuy1RTLable.Field = CoreClient.GetFieldInfo("bid_pcg", "");
            percentBuy2RTLable.Field = CoreClient.GetFieldInfo("bid2_pcg", "");
            percentBuy3RTLable.Field = CoreClient.GetFieldInfo("bid3_pcg", "");
            percentBuy4RTLable.Field = CoreClient.GetFieldInfo("bid4_pcg", "");
            percentBuy5RTLable.Field = CoreClient.GetFieldInfo("bid5_pcg", "");

            // The formatter is set on the newly built FieldInfo, not on the object GetFieldInfo
            // returned. Read as a .NET custom numeric format, the comma just before the decimal
            // point divides by 1000, so 1234567 shows as 1,234.6.
            thousandSell1RTLable.Field = new FieldInfo(CoreClient.GetFieldInfo("askq_nis", ""));
            thousandSell1RTLable.Field.Formatter = new Aoc.Core.Formatter("#,#0,.#");
            thousandSell2RTLable.Field = new FieldInfo(CoreClient.GetFieldInfo("askq2_nis", ""));
            thousandSell2RTLable.Field.Formatter = new Aoc.Core.Formatter("#,#0,.#");
            thousandSell3RTLable.Field = new FieldInfo(CoreClient.GetFieldInfo("askq3_nis", ""));
            thousandSell3RTLable.Field.Formatter = new Aoc.Core.Formatter("#,#0,.#");
            thousandSell4RTLable.Field = new FieldInfo(CoreClient.GetFieldInfo("askq4_nis", ""));
            thousandSell4RTLable.Field.Formatter = new Aoc.Core.Formatter("#,#0,.#");
            thousandSell5RTLable.Field = new FieldInfo(CoreClient.GetFieldInfo("askq5_nis", "")); 
            thousandSell5RTLable.Field.Formatter = new Aoc.Core.Formatter("#,#0,.#");

            thousandBuy1RTLable.Field = new FieldInfo(CoreClient.GetFieldInfo("bidq_nis", ""));
            thousandBuy1RTLable.Field.Formatter = new Aoc.Core.Formatter("#,#0,.#");
            thousandBuy2RTLable.Field = new FieldInfo(CoreClient.GetFieldInfo("bidq2_nis", ""));
            thousandBuy2RTLable.Field.Formatter = new Aoc.Core.Formatter("#,#0,.#");
            thousandBuy3RTLable.Field = new FieldInfo(CoreClient.GetFieldInfo("bidq3_nis", ""));
            thousandBuy3RTLable.Field.Formatter = new Aoc.Core.Formatter("#,#0,.#");
            thousandBuy4RTLable.Field = new FieldInfo(CoreClient.GetFieldInfo("bidq4_nis", ""));
            thousandBuy4RTLable.Field.Formatter = new Aoc.Core.Formatter("#,#0,.#");
            thousandBuy5RTLable.Field = new FieldInfo(CoreClient.GetFieldInfo("bidq5_nis", ""));
            thousandBuy5RTLable.Field.Formatter = new Aoc.Core.Formatter("#,#0,.#");
       }

        /// <summary>
        /// Returns a fixed key, so the book shares that style entry with any control returning the
        /// same key.
        /// </summary>
        protected override string StyleID
        {
            get { return "LTRTDetails"; }
        }

        /// <summary>
        /// Event handler when current cluster is changed
        /// </summary>
        protected override void OnClusterChanged()
        {
            // Fields are bound once, on the first cluster change; all labels are bound together in
            // InitializeRTLables, so testing sellRate1RTLable alone is enough.
            if (sellRate1RTLable.Field == null)
                InitializeRTLables();
            // With no cluster or an empty one the base handling is skipped, but the fields are
            // still bound.
            if (Cluster == null || Cluster.Elements.Count == 0)
                return;

            base.OnClusterChanged();
        }

        /// <summary>
        /// Event handler when skin is changed
        /// </summary>
        protected override void OnSkinChanged()
        {
            // Base skin handling runs first, so the parent-derived colours below override it.
            base.OnSkinChanged();
            if (this.Parent == null)
                return;
            // The parent's full type name is the style key, so the book takes the look of whatever
            // control contains it.
            string parentKey = this.Parent.GetType().FullName;
            DrawStyle parentStyle = AceSkinManager.Instance.CurrentSkin.GetDrawStyle(parentKey, "");
            PortfolioDataGridViewBase.MergeStyles(this, parentStyle);
           
            // Caption labels are made transparent and take the parent's fore colour, so they match
            // the container rather than the book's own style.
            caplabel1.BackColor = Color.Transparent;
            caplabel11.BackColor = Color.Transparent;
            caplabel13.BackColor = Color.Transparent;
            caplabel2.BackColor = Color.Transparent;
            caplabel45.BackColor = Color.Transparent;
            caplabel46.BackColor = Color.Transparent;
            capquantityBuyLable.BackColor = Color.Transparent;
            capquantitySellLable.BackColor = Color.Transparent;
            caplabel1.ForeColor = parentStyle.ForeColor;
            caplabel11.ForeColor = parentStyle.ForeColor;
            caplabel13.ForeColor = parentStyle.ForeColor;
            caplabel2.ForeColor = parentStyle.ForeColor;
            caplabel45.ForeColor = parentStyle.ForeColor;
            caplabel46.ForeColor = parentStyle.ForeColor;
            capquantityBuyLable.ForeColor = parentStyle.ForeColor;
            capquantitySellLable.ForeColor = parentStyle.ForeColor;
        }

        /// <summary>
        /// Handle orderBook double click
        /// </summary>
        /// <param name="e"></param>
        protected override void HandleDoubleClick(object sender, EventArgs e)
        {
            // Only mouse double clicks carry a position; any other EventArgs is ignored.
            MouseEventArgs e1 = e as MouseEventArgs;
            if (e1 == null)
                return;

            // The constructor's handler delivers book-relative coordinates, and this turns them
            // into a screen point for GetLabel. A click at (5,3) inside a label therefore arrives
            // as that label's offset plus (5,3) and maps back to the same screen point.
            Point p = PointToScreen(new System.Drawing.Point(e1.X, e1.Y));
            LTRTLabel label = GetLabel(p);
            FieldInfo f = (label != null) ? label.Field : null;
            // Nothing happens for clicks outside a value label or on a label that is not bound yet
            // (before the first cluster change).
            if (f == null)
                return;
            if (m_Owner != null)
                m_Owner.OnBookDoubleClick(f);
        }

        /// <summary>
        /// Releases the unmanaged resources that are used by the object and, optionally, releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Only managed disposal releases the components container; the base always runs last.
            if (disposing)
                if (components != null)
                {
                    components.Dispose();
                }
            base.Dispose(disposing);
        }

        #region Initialize component

        /// <summary>
        /// The grid has a caption row at y 0 and five value rows at y = 22 + 17 × (level − 1), so
        /// level 4 sits at 73. The buy-side columns sit at x 3 (percent), 71 (thousands), 130
        /// (quantity) and 192 (rate), and the sell-side columns at 259 (rate), 324 (quantity), 386
        /// (thousands) and 445 (percent), so buy and sell mirror each other around the two rate
        /// columns. Every label is added to LTControls, not to Controls directly.
        /// </summary>
        private void InitializeComponent()
        {
            this.thousandSell3RTLable = new LTRTLabel();
            this.percentSell3RTLable = new LTRTLabel();
            this.thousandSell2RTLable = new LTRTLabel();
            this.percentBuy3RTLable = new LTRTLabel();
            this.thousandSell1RTLable = new LTRTLabel();
            this.percentSell2RTLable = new LTRTLabel();
            this.thousandBuy3RTLable = new LTRTLabel();
            this.percentSell1RTLable = new LTRTLabel();
            this.percentBuy2RTLable = new LTRTLabel();
            this.sellQuantity3RTLable = new LTRTLabel();
            this.percentBuy1RTLable = new LTRTLabel();
            this.thousandBuy2RTLable = new LTRTLabel();
            this.sellRate3RTLable = new LTRTLabel();
            this.thousandBuy1RTLable = new LTRTLabel();
            this.sellQuantity2RTLable = new LTRTLabel();
            this.buyQuantity3RTLable = new LTRTLabel();
            this.sellQuantity1RTLable = new LTRTLabel();
            this.sellRate2RTLable = new LTRTLabel();
            this.sellRate1RTLable = new LTRTLabel();
            this.buyQuantity2RTLable = new LTRTLabel();
            this.buyQuantity1RTLable = new LTRTLabel();
            this.buyRate3RTLable = new LTRTLabel();
            this.buyRate2RTLable = new LTRTLabel();
            this.buyRate1RTLable = new LTRTLabel();
            this.capquantitySellLable = new LTLabel();
            this.caplabel1 = new LTLabel();
            this.caplabel2 = new LTLabel();
            this.caplabel46 = new LTLabel();
            this.caplabel45 = new LTLabel();
            this.capquantityBuyLable = new LTLabel();
            this.caplabel11 = new LTLabel();
            this.caplabel13 = new LTLabel();
            this.thousandSell4RTLable = new LTRTLabel();
            this.percentSell4RTLable = new LTRTLabel();
            this.percentBuy4RTLable = new LTRTLabel();
            this.thousandBuy4RTLable = new LTRTLabel();
            this.sellQuantity4RTLable = new LTRTLabel();
            this.sellRate4RTLable = new LTRTLabel();
            this.buyQuantity4RTLable = new LTRTLabel();
            this.buyRate4RTLable = new LTRTLabel();
            this.thousandSell5RTLable = new LTRTLabel();
            this.percentSell5RTLable = new LTRTLabel();
            this.percentBuy5RTLable = new LTRTLabel();
            this.thousandBuy5RTLable = new LTRTLabel();
            this.sellQuantity5RTLable = new LTRTLabel();
            this.sellRate5RTLable = new LTRTLabel();
            this.buyQuantity5RTLable = new LTRTLabel();
            this.buyRate5RTLable = new LTRTLabel();
            this.SuspendLayout();
            // 
            // thousandSell3RTLable
            // 
            this.thousandSell3RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.thousandSell3RTLable.Location = new System.Drawing.Point(386, 56);
            this.thousandSell3RTLable.Name = "thousandSell3RTLable";
            this.thousandSell3RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.thousandSell3RTLable.Size = new System.Drawing.Size(58, 14);
            this.thousandSell3RTLable.TabIndex = 149;
            // 
            // percentSell3RTLable
            // 
            this.percentSell3RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.percentSell3RTLable.Location = new System.Drawing.Point(445, 56);
            this.percentSell3RTLable.Name = "percentSell3RTLable";
            this.percentSell3RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.percentSell3RTLable.Size = new System.Drawing.Size(67, 14);
            this.percentSell3RTLable.TabIndex = 140;
            // 
            // thousandSell2RTLable
            // 
            this.thousandSell2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.thousandSell2RTLable.Location = new System.Drawing.Point(386, 39);
            this.thousandSell2RTLable.Name = "thousandSell2RTLable";
            this.thousandSell2RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.thousandSell2RTLable.Size = new System.Drawing.Size(68, 14);
            this.thousandSell2RTLable.TabIndex = 150;
            // 
            // percentBuy3RTLable
            // 
            this.percentBuy3RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.percentBuy3RTLable.Location = new System.Drawing.Point(3, 56);
            this.percentBuy3RTLable.Name = "percentBuy3RTLable";
            this.percentBuy3RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.percentBuy3RTLable.Size = new System.Drawing.Size(67, 14);
            this.percentBuy3RTLable.TabIndex = 133;
            // 
            // thousandSell1RTLable
            // 
            this.thousandSell1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.thousandSell1RTLable.Location = new System.Drawing.Point(386, 22);
            this.thousandSell1RTLable.Name = "thousandSell1RTLable";
            this.thousandSell1RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.thousandSell1RTLable.Size = new System.Drawing.Size(58, 14);
            this.thousandSell1RTLable.TabIndex = 153;
            // 
            // percentSell2RTLable
            // 
            this.percentSell2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.percentSell2RTLable.Location = new System.Drawing.Point(445, 39);
            this.percentSell2RTLable.Name = "percentSell2RTLable";
            this.percentSell2RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.percentSell2RTLable.Size = new System.Drawing.Size(67, 14);
            this.percentSell2RTLable.TabIndex = 142;
            // 
            // thousandBuy3RTLable
            // 
            this.thousandBuy3RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.thousandBuy3RTLable.Location = new System.Drawing.Point(71, 56);
            this.thousandBuy3RTLable.Name = "thousandBuy3RTLable";
            this.thousandBuy3RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.thousandBuy3RTLable.Size = new System.Drawing.Size(58, 14);
            this.thousandBuy3RTLable.TabIndex = 125;
            // 
            // percentSell1RTLable
            // 
            this.percentSell1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.percentSell1RTLable.Location = new System.Drawing.Point(445, 22);
            this.percentSell1RTLable.Name = "percentSell1RTLable";
            this.percentSell1RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.percentSell1RTLable.Size = new System.Drawing.Size(67, 14);
            this.percentSell1RTLable.TabIndex = 144;
            // 
            // percentBuy2RTLable
            // 
            this.percentBuy2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.percentBuy2RTLable.Location = new System.Drawing.Point(3, 39);
            this.percentBuy2RTLable.Name = "percentBuy2RTLable";
            this.percentBuy2RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.percentBuy2RTLable.Size = new System.Drawing.Size(67, 14);
            this.percentBuy2RTLable.TabIndex = 136;
            // 
            // sellQuantity3RTLable
            // 
            this.sellQuantity3RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sellQuantity3RTLable.Location = new System.Drawing.Point(324, 56);
            this.sellQuantity3RTLable.Name = "sellQuantity3RTLable";
            this.sellQuantity3RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.sellQuantity3RTLable.Size = new System.Drawing.Size(61, 14);
            this.sellQuantity3RTLable.TabIndex = 148;
            // 
            // percentBuy1RTLable
            // 
            this.percentBuy1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.percentBuy1RTLable.Location = new System.Drawing.Point(3, 22);
            this.percentBuy1RTLable.Name = "percentBuy1RTLable";
            this.percentBuy1RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.percentBuy1RTLable.Size = new System.Drawing.Size(67, 14);
            this.percentBuy1RTLable.TabIndex = 137;
            // 
            // thousandBuy2RTLable
            // 
            this.thousandBuy2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.thousandBuy2RTLable.Location = new System.Drawing.Point(71, 39);
            this.thousandBuy2RTLable.Name = "thousandBuy2RTLable";
            this.thousandBuy2RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.thousandBuy2RTLable.Size = new System.Drawing.Size(58, 14);
            this.thousandBuy2RTLable.TabIndex = 127;
            // 
            // sellRate3RTLable
            // 
            this.sellRate3RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sellRate3RTLable.Location = new System.Drawing.Point(259, 56);
            this.sellRate3RTLable.Name = "sellRate3RTLable";
            this.sellRate3RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.sellRate3RTLable.Size = new System.Drawing.Size(64, 14);
            this.sellRate3RTLable.TabIndex = 139;
            // 
            // thousandBuy1RTLable
            // 
            this.thousandBuy1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.thousandBuy1RTLable.Location = new System.Drawing.Point(71, 22);
            this.thousandBuy1RTLable.Name = "thousandBuy1RTLable";
            this.thousandBuy1RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.thousandBuy1RTLable.Size = new System.Drawing.Size(58, 14);
            this.thousandBuy1RTLable.TabIndex = 129;
            // 
            // sellQuantity2RTLable
            // 
            this.sellQuantity2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sellQuantity2RTLable.Location = new System.Drawing.Point(324, 39);
            this.sellQuantity2RTLable.Name = "sellQuantity2RTLable";
            this.sellQuantity2RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.sellQuantity2RTLable.Size = new System.Drawing.Size(61, 14);
            this.sellQuantity2RTLable.TabIndex = 151;
            // 
            // buyQuantity3RTLable
            // 
            this.buyQuantity3RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.buyQuantity3RTLable.Location = new System.Drawing.Point(130, 56);
            this.buyQuantity3RTLable.Name = "buyQuantity3RTLable";
            this.buyQuantity3RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.buyQuantity3RTLable.Size = new System.Drawing.Size(61, 14);
            this.buyQuantity3RTLable.TabIndex = 126;
            // 
            // sellQuantity1RTLable
            // 
            this.sellQuantity1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sellQuantity1RTLable.Location = new System.Drawing.Point(324, 22);
            this.sellQuantity1RTLable.Name = "sellQuantity1RTLable";
            this.sellQuantity1RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.sellQuantity1RTLable.Size = new System.Drawing.Size(61, 14);
            this.sellQuantity1RTLable.TabIndex = 152;
            // 
            // sellRate2RTLable
            // 
            this.sellRate2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sellRate2RTLable.Location = new System.Drawing.Point(259, 39);
            this.sellRate2RTLable.Name = "sellRate2RTLable";
            this.sellRate2RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.sellRate2RTLable.Size = new System.Drawing.Size(64, 14);
            this.sellRate2RTLable.TabIndex = 143;
            // 
            // capquantitySellLable
            // 
            this.capquantitySellLable.Location = new System.Drawing.Point(124, 0);
            this.capquantitySellLable.Name = "capquantitySellLable";
            this.capquantitySellLable.Size = new System.Drawing.Size(73, 19);
            this.capquantitySellLable.TabIndex = 122;
            this.capquantitySellLable.Text = "כמות";
            this.capquantitySellLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // sellRate1RTLable
            // 
            this.sellRate1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sellRate1RTLable.Location = new System.Drawing.Point(259, 22);
            this.sellRate1RTLable.Name = "sellRate1RTLable";
            this.sellRate1RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.sellRate1RTLable.Size = new System.Drawing.Size(64, 14);
            this.sellRate1RTLable.TabIndex = 145;
            // 
            // buyQuantity2RTLable
            // 
            this.buyQuantity2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.buyQuantity2RTLable.Location = new System.Drawing.Point(130, 39);
            this.buyQuantity2RTLable.Name = "buyQuantity2RTLable";
            this.buyQuantity2RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.buyQuantity2RTLable.Size = new System.Drawing.Size(61, 14);
            this.buyQuantity2RTLable.TabIndex = 128;
            // 
            // buyQuantity1RTLable
            // 
            this.buyQuantity1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.buyQuantity1RTLable.Location = new System.Drawing.Point(130, 22);
            this.buyQuantity1RTLable.Name = "buyQuantity1RTLable";
            this.buyQuantity1RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.buyQuantity1RTLable.Size = new System.Drawing.Size(61, 14);
            this.buyQuantity1RTLable.TabIndex = 131;
            // 
            // buyRate3RTLable
            // 
            this.buyRate3RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.buyRate3RTLable.Location = new System.Drawing.Point(192, 56);
            this.buyRate3RTLable.Name = "buyRate3RTLable";
            this.buyRate3RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.buyRate3RTLable.Size = new System.Drawing.Size(64, 14);
            this.buyRate3RTLable.TabIndex = 134;
            // 
            // buyRate2RTLable
            // 
            this.buyRate2RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.buyRate2RTLable.Location = new System.Drawing.Point(192, 39);
            this.buyRate2RTLable.Name = "buyRate2RTLable";
            this.buyRate2RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.buyRate2RTLable.Size = new System.Drawing.Size(64, 14);
            this.buyRate2RTLable.TabIndex = 135;
            // 
            // buyRate1RTLable
            // 
            this.buyRate1RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.buyRate1RTLable.Location = new System.Drawing.Point(192, 22);
            this.buyRate1RTLable.Name = "buyRate1RTLable";
            this.buyRate1RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.buyRate1RTLable.Size = new System.Drawing.Size(64, 14);
            this.buyRate1RTLable.TabIndex = 138;
            // 
            // caplabel1
            // 
            this.caplabel1.Location = new System.Drawing.Point(13, 0);
            this.caplabel1.Name = "caplabel1";
            this.caplabel1.Size = new System.Drawing.Size(47, 19);
            this.caplabel1.TabIndex = 146;
            this.caplabel1.Text = "אחוז";
            this.caplabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.caplabel1.BackColor = System.Drawing.Color.Transparent;
            // 
            // caplabel2
            // 
            this.caplabel2.Location = new System.Drawing.Point(69, 0);
            this.caplabel2.Name = "caplabel2";
            this.caplabel2.Size = new System.Drawing.Size(60, 19);
            this.caplabel2.TabIndex = 147;
            this.caplabel2.Text = "₪ אלפי";
            this.caplabel2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.caplabel2.BackColor = System.Drawing.Color.Transparent;
            // 
            // caplabel46
            // 
            this.caplabel46.Location = new System.Drawing.Point(192, 0);
            this.caplabel46.Name = "caplabel46";
            this.caplabel46.Size = new System.Drawing.Size(64, 19);
            this.caplabel46.TabIndex = 124;
            this.caplabel46.Text = "קניה";
            this.caplabel46.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.caplabel46.BackColor = System.Drawing.Color.Transparent;
            // 
            // caplabel45
            // 
            this.caplabel45.Location = new System.Drawing.Point(259, 0);
            this.caplabel45.Name = "caplabel45";
            this.caplabel45.Size = new System.Drawing.Size(64, 19);
            this.caplabel45.TabIndex = 123;
            this.caplabel45.Text = "מכירה";
            this.caplabel45.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.caplabel45.BackColor = System.Drawing.Color.Transparent;
            // 
            // capquantityBuyLable
            // 
            this.capquantityBuyLable.Location = new System.Drawing.Point(318, 0);
            this.capquantityBuyLable.Name = "capquantityBuyLable";
            this.capquantityBuyLable.Size = new System.Drawing.Size(73, 19);
            this.capquantityBuyLable.TabIndex = 130;
            this.capquantityBuyLable.Text = "כמות";
            this.capquantityBuyLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // caplabel11
            // 
            this.caplabel11.Location = new System.Drawing.Point(386, 0);
            this.caplabel11.Name = "caplabel11";
            this.caplabel11.Size = new System.Drawing.Size(60, 19);
            this.caplabel11.TabIndex = 132;
            this.caplabel11.Text = "₪ אלפי";
            this.caplabel11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // caplabel13
            // 
            this.caplabel13.Location = new System.Drawing.Point(455, 0);
            this.caplabel13.Name = "caplabel13";
            this.caplabel13.Size = new System.Drawing.Size(47, 19);
            this.caplabel13.TabIndex = 141;
            this.caplabel13.Text = "אחוז";
            this.caplabel13.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // thousandSell4RTLable
            // 
            this.thousandSell4RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.thousandSell4RTLable.Location = new System.Drawing.Point(386, 73);
            this.thousandSell4RTLable.Name = "thousandSell4RTLable";
            this.thousandSell4RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.thousandSell4RTLable.Size = new System.Drawing.Size(58, 14);
            this.thousandSell4RTLable.TabIndex = 149;
            // 
            // percentSell4RTLable
            // 
            this.percentSell4RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.percentSell4RTLable.Location = new System.Drawing.Point(445, 73);
            this.percentSell4RTLable.Name = "percentSell4RTLable";
            this.percentSell4RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.percentSell4RTLable.Size = new System.Drawing.Size(67, 14);
            this.percentSell4RTLable.TabIndex = 140;
            // 
            // percentBuy4RTLable
            // 
            this.percentBuy4RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.percentBuy4RTLable.Location = new System.Drawing.Point(3, 73);
            this.percentBuy4RTLable.Name = "percentBuy4RTLable";
            this.percentBuy4RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.percentBuy4RTLable.Size = new System.Drawing.Size(67, 14);
            this.percentBuy4RTLable.TabIndex = 133;
            // 
            // thousandBuy4RTLable
            // 
            this.thousandBuy4RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.thousandBuy4RTLable.Location = new System.Drawing.Point(71, 73);
            this.thousandBuy4RTLable.Name = "thousandBuy4RTLable";
            this.thousandBuy4RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.thousandBuy4RTLable.Size = new System.Drawing.Size(58, 14);
            this.thousandBuy4RTLable.TabIndex = 125;
            // 
            // sellQuantity4RTLable
            // 
            this.sellQuantity4RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sellQuantity4RTLable.Location = new System.Drawing.Point(324, 73);
            this.sellQuantity4RTLable.Name = "sellQuantity4RTLable";
            this.sellQuantity4RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.sellQuantity4RTLable.Size = new System.Drawing.Size(61, 14);
            this.sellQuantity4RTLable.TabIndex = 148;
            // 
            // sellRate4RTLable
            // 
            this.sellRate4RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sellRate4RTLable.Location = new System.Drawing.Point(259, 73);
            this.sellRate4RTLable.Name = "sellRate4RTLable";
            this.sellRate4RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.sellRate4RTLable.Size = new System.Drawing.Size(64, 14);
            this.sellRate4RTLable.TabIndex = 139;
            // 
            // buyQuantity4RTLable
            // 
            this.buyQuantity4RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.buyQuantity4RTLable.Location = new System.Drawing.Point(130, 73);
            this.buyQuantity4RTLable.Name = "buyQuantity4RTLable";
            this.buyQuantity4RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.buyQuantity4RTLable.Size = new System.Drawing.Size(61, 14);
            this.buyQuantity4RTLable.TabIndex = 126;
            // 
            // buyRate4RTLable
            // 
            this.buyRate4RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.buyRate4RTLable.Location = new System.Drawing.Point(192, 73);
            this.buyRate4RTLable.Name = "buyRate4RTLable";
            this.buyRate4RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.buyRate4RTLable.Size = new System.Drawing.Size(64, 14);
            this.buyRate4RTLable.TabIndex = 134;
            // 
            // thousandSell5RTLable
            // 
            this.thousandSell5RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.thousandSell5RTLable.Location = new System.Drawing.Point(386, 90);
            this.thousandSell5RTLable.Name = "thousandSell5RTLable";
            this.thousandSell5RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.thousandSell5RTLable.Size = new System.Drawing.Size(58, 14);
            this.thousandSell5RTLable.TabIndex = 149;
            // 
            // percentSell5RTLable
            // 
            this.percentSell5RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.percentSell5RTLable.Location = new System.Drawing.Point(445, 90);
            this.percentSell5RTLable.Name = "percentSell5RTLable";
            this.percentSell5RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.percentSell5RTLable.Size = new System.Drawing.Size(67, 14);
            this.percentSell5RTLable.TabIndex = 140;
            // 
            // percentBuy5RTLable
            // 
            this.percentBuy5RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.percentBuy5RTLable.Location = new System.Drawing.Point(3, 90);
            this.percentBuy5RTLable.Name = "percentBuy5RTLable";
            this.percentBuy5RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.percentBuy5RTLable.Size = new System.Drawing.Size(67, 14);
            this.percentBuy5RTLable.TabIndex = 133;
            // 
            // thousandBuy5RTLable
            // 
            this.thousandBuy5RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.thousandBuy5RTLable.Location = new System.Drawing.Point(71, 90);
            this.thousandBuy5RTLable.Name = "thousandBuy5RTLable";
            this.thousandBuy5RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.thousandBuy5RTLable.Size = new System.Drawing.Size(58, 14);
            this.thousandBuy5RTLable.TabIndex = 125;
            // 
            // sellQuantity5RTLable
            // 
            this.sellQuantity5RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sellQuantity5RTLable.Location = new System.Drawing.Point(324, 90);
            this.sellQuantity5RTLable.Name = "sellQuantity5RTLable";
            this.sellQuantity5RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.sellQuantity5RTLable.Size = new System.Drawing.Size(61, 14);
            this.sellQuantity5RTLable.TabIndex = 148;
            // 
            // sellRate5RTLable
            // 
            this.sellRate5RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sellRate5RTLable.Location = new System.Drawing.Point(259, 90);
            this.sellRate5RTLable.Name = "sellRate5RTLable";
            this.sellRate5RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.sellRate5RTLable.Size = new System.Drawing.Size(64, 14);
            this.sellRate5RTLable.TabIndex = 139;
            // 
            // buyQuantity5RTLable
            // 
            this.buyQuantity5RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.buyQuantity5RTLable.Location = new System.Drawing.Point(130, 90);
            this.buyQuantity5RTLable.Name = "buyQuantity5RTLable";
            this.buyQuantity5RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.buyQuantity5RTLable.Size = new System.Drawing.Size(61, 14);
            this.buyQuantity5RTLable.TabIndex = 126;
            // 
            // buyRate5RTLable
            // 
            this.buyRate5RTLable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.buyRate5RTLable.Location = new System.Drawing.Point(192, 90);
            this.buyRate5RTLable.Name = "buyRate5RTLable";
            this.buyRate5RTLable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.buyRate5RTLable.Size = new System.Drawing.Size(64, 14);
            this.buyRate5RTLable.TabIndex = 134;
            // 
            // LTRTBook
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.LTControls.Add(this.thousandSell3RTLable);
            this.LTControls.Add(this.percentSell3RTLable);
            this.LTControls.Add(this.thousandSell2RTLable);
            this.LTControls.Add(this.percentBuy3RTLable);
            this.LTControls.Add(this.thousandSell1RTLable);
            this.LTControls.Add(this.percentSell2RTLable);
            this.LTControls.Add(this.thousandBuy3RTLable);
            this.LTControls.Add(this.percentSell1RTLable);
            this.LTControls.Add(this.percentBuy2RTLable);
            this.LTControls.Add(this.sellQuantity3RTLable);
            this.LTControls.Add(this.percentBuy1RTLable);
            this.LTControls.Add(this.thousandBuy2RTLable);
            this.LTControls.Add(this.sellRate3RTLable);
            this.LTControls.Add(this.thousandBuy1RTLable);
            this.LTControls.Add(this.sellQuantity2RTLable);
            this.LTControls.Add(this.buyQuantity3RTLable);
            this.LTControls.Add(this.sellQuantity1RTLable);
            this.LTControls.Add(this.sellRate2RTLable);
            this.LTControls.Add(this.capquantitySellLable);
            this.LTControls.Add(this.sellRate1RTLable);
            this.LTControls.Add(this.buyQuantity2RTLable);
            this.LTControls.Add(this.capquantityBuyLable);
            this.LTControls.Add(this.buyQuantity1RTLable);
            this.LTControls.Add(this.caplabel11);
            this.LTControls.Add(this.buyRate3RTLable);
            this.LTControls.Add(this.caplabel13);
            this.LTControls.Add(this.buyRate2RTLable);
            this.LTControls.Add(this.caplabel1);
            this.LTControls.Add(this.buyRate1RTLable);
            this.LTControls.Add(this.caplabel2);
            this.LTControls.Add(this.caplabel46);
            this.LTControls.Add(this.caplabel45);
            this.LTControls.Add(this.thousandSell4RTLable);
            this.LTControls.Add(this.percentSell4RTLable);
            this.LTControls.Add(this.percentBuy4RTLable);
            this.LTControls.Add(this.thousandBuy4RTLable);
            this.LTControls.Add(this.sellQuantity4RTLable);
            this.LTControls.Add(this.sellRate4RTLable);
            this.LTControls.Add(this.buyQuantity4RTLable);
            this.LTControls.Add(this.buyRate4RTLable);
            this.LTControls.Add(this.thousandSell5RTLable);
            this.LTControls.Add(this.percentSell5RTLable);
            this.LTControls.Add(this.percentBuy5RTLable);
            this.LTControls.Add(this.thousandBuy5RTLable);
            this.LTControls.Add(this.sellQuantity5RTLable);
            this.LTControls.Add(this.sellRate5RTLable);
            this.LTControls.Add(this.buyQuantity5RTLable);
            this.LTControls.Add(this.buyRate5RTLable);
            this.Name = "LTRTBook";
            this.Size = new System.Drawing.Size(517, 125);
            this.ResumeLayout(false);
        }

        #endregion
        }
}
