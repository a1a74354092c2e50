/*
 * Implements a bond sensitivity calculator for a single bond. It shows the live trade row and
 * three buy and three sell book levels, and computes a result row from a price, yield, coupon,
 * inflation, spread and value date the user edits. When the cluster's items change,
 * UpdateClusterView resolves the main item through UpdateMainItem and classifies it with
 * GetBondItemKind. SetFirstValues then snapshots the live values into the inputs, and Calculate
 * asks the core (GetBondCalcData) for each result column at the user's price. Yield and spread
 * edits are turned back into a price by a bisection search in GetRateFromHoldGrossYield. The
 * m_IsOnInternalCalculation flag stops the input handlers from re-entering one another, TimedLock
 * on the instance serialises timer and cluster work, and the FieldInfo descriptors are static, so
 * every instance shares them.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Aoc;
using Aoc.Core;
using Aoc.CoreClient;
using Aoc.CoreMisc;
using Aoc.FinMath;
using Solvelin.Ace.Gui;
using Solvelin.Ace.Util;
using Solvelin.Ace.GraphContainer;

namespace Solvelin.Ace.UI
{
/// <summary>
/// A workspace control bound to one bond item. Which market field feeds each value label, and which
/// caption each header shows, depends on the bond kind detected at run time.
/// </summary>
[MziControlAttribute("רגישות אגח", "מחשבון רגישות אגח", "__Calculator.png", MziControlUsage.All, "הרחבות אגח")]
[AceBridge(AceBridgeType.Workspace)]
[TypeConverter(typeof(MziControlTypeConverter))]
[NeededTool("Solvelin.Ace.UI.ItemChooser")]
[NeededTool("Solvelin.Ace.UI.ParamChooser")]
class BondSensitivity : AceRTControlBase
{
	#region Constructor -------------------------------
	/// <summary>
	/// InitializeComponent must run first, because the LT registration and the Mono column
	/// mirroring below both work on the controls it creates.
	/// </summary>
	public BondSensitivity()            // Control class constructor
	{
		this.InitializeComponent();
		this.InitializeLRTControls();
		// Mono's TableLayoutPanel does not mirror for RightToLeft (the book rows' LTPanels do): mirror the headers and the computed row
		if (Aoc.Misc.Misc.IsMono) foreach (TableLayoutPanel p in new[] { tableLayoutPanel4, PanelResult })
		{
			// The column styles are reversed and each control moves to the mirrored index. In the
			// nine-column result row, label5 at column 0 goes to column 8 and m_Column5Result at
			// column 8 goes to column 0.
			ColumnStyle[] styles = p.ColumnStyles.Cast<ColumnStyle>().Reverse().ToArray();
			p.ColumnStyles.Clear();
			foreach (ColumnStyle cs in styles) p.ColumnStyles.Add(cs);
			foreach (Control c in p.Controls) p.SetColumn(c, p.ColumnCount - 1 - p.GetColumn(c));
		}
		InitButtonsResource();
		this.AutoScroll = true;
		this.IsSingleItem = true;
		this.ItemType = ItemType.Bond;
	}
	#endregion
	
	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
	}
	
	/// <summary>
	/// These three groups are built lazily by InitSkinGroupControls and restyled together when the
	/// skin changes: captions, editable inputs and computed result labels.
	/// </summary>
	List<Control> m_SkinTextControls;
	List<Control> m_SkinInputControls;
	/// <summary>
	/// The spread step buttons are declared outside the designer region, but InitializeComponent
	/// creates, places and wires them like the other arrow buttons.
	/// </summary>
	private Button m_SynDiffDown;
	private Button m_SynDiffUp;
	List<Control> m_SkinResultControls;
	
	
	/// <summary>
	/// Holds what the user entered, in the form CoreClient.GetBondCalcData takes. A coupon slot
	/// that does not apply to the current bond kind is set to NaN.
	/// </summary>
	struct CalcParams
	{
		public DateTime CalcDate;
		public double NextMonthInflation;
		public double CouponPerYear;
		public double NextVariableCoupon;
	};
	
	/// <summary>
	/// Refilled by GetUserParams at the start of every Calculate run. GetCalcDoubleFieldValue
	/// returns 0 while CalcDate is still DateTime.MinValue.
	/// </summary>
	CalcParams m_UserParams = new CalcParams();
	
	/// <summary>
	/// These descriptors are static, so every instance of the control shares them, and
	/// InitFieldsList on any instance reassigns them. A symbol the core does not know leaves its
	/// field null or without a FullSymbol, and that field is not added to the cluster.
	/// </summary>
	static FieldInfo m_StockType;
	static FieldInfo m_LastTrade;
	static FieldInfo m_LastKnownTrade;
	static FieldInfo m_LastChp;
	static FieldInfo m_BaseRate;
	static FieldInfo m_Excess;
	static FieldInfo m_HoldGrossYield;
	static FieldInfo m_HoldNetYield;
	static FieldInfo m_HoldGrossYieldRel;
	static FieldInfo m_BuyGrossYield;
	static FieldInfo m_SellGrossYield;
	static FieldInfo m_BuyRate;
	static FieldInfo m_BuyRate2;
	static FieldInfo m_BuyRate3;
	static FieldInfo m_SellRate;
	static FieldInfo m_SellRate2;
	static FieldInfo m_SellRate3;
	static FieldInfo m_BuyQ;
	static FieldInfo m_BuyQ2;
	static FieldInfo m_BuyQ3;
	static FieldInfo m_SellQ;
	static FieldInfo m_SellQ2;
	static FieldInfo m_SellQ3;
	static FieldInfo m_BuyChg;
	static FieldInfo m_BuyChg2;
	static FieldInfo m_BuyChg3;
	static FieldInfo m_SellChg;
	static FieldInfo m_SellChg2;
	static FieldInfo m_SellChg3;
	static FieldInfo m_BuyHoldYield;
	static FieldInfo m_BuyHoldYield2;
	static FieldInfo m_BuyHoldYield3;
	static FieldInfo m_SellHoldYield;
	static FieldInfo m_SellHoldYield2;
	static FieldInfo m_SellHoldYield3;
	static FieldInfo m_BuyHoldNetYield;
	static FieldInfo m_BuyHoldNetYield2;
	static FieldInfo m_BuyHoldNetYield3;
	static FieldInfo m_SellHoldNetYield;
	static FieldInfo m_SellHoldNetYield2;
	static FieldInfo m_SellHoldNetYield3;
	static FieldInfo m_BuyHoldRelYield;
	static FieldInfo m_BuyHoldRelYield2;
	static FieldInfo m_BuyHoldRelYield3;
	static FieldInfo m_SellHoldRelYield;
	static FieldInfo m_SellHoldRelYield2;
	static FieldInfo m_SellHoldRelYield3;
	static FieldInfo m_BuyGrossYieldBuy1;
	static FieldInfo m_BuyGrossYieldBuy2;
	static FieldInfo m_BuyGrossYieldBuy3;
	static FieldInfo m_BuyGrossYieldSell1;
	static FieldInfo m_BuyGrossYieldSell2;
	static FieldInfo m_BuyGrossYieldSell3;
	static FieldInfo m_SellGrossYieldBuy1;
	static FieldInfo m_SellGrossYieldBuy2;
	static FieldInfo m_SellGrossYieldBuy3;
	static FieldInfo m_SellGrossYieldSell1;
	static FieldInfo m_SellGrossYieldSell2;
	static FieldInfo m_SellGrossYieldSell3;
	static FieldInfo m_HoldGrossPari;
	static FieldInfo m_HoldGrossPariBuy1;
	static FieldInfo m_HoldGrossPariBuy2;
	static FieldInfo m_HoldGrossPariBuy3;
	static FieldInfo m_HoldGrossPariSell1;
	static FieldInfo m_HoldGrossPariSell2;
	static FieldInfo m_HoldGrossPariSell3;
	static FieldInfo m_PlusYield;
	static FieldInfo m_PlusYieldBuy1;
	static FieldInfo m_PlusYieldBuy2;
	static FieldInfo m_PlusYieldBuy3;
	static FieldInfo m_PlusYieldSell1;
	static FieldInfo m_PlusYieldSell2;
	static FieldInfo m_PlusYieldSell3;
	static FieldInfo m_FluentYield;
	static FieldInfo m_CouponPerYear;
	static FieldInfo m_SynBrutoField;
	static FieldInfo m_SynDiffField;
	static FieldInfo m_RateDate;
	static FieldInfo m_NextMonthInflation;
	static FieldInfo m_IsVariableField;
	static FieldInfo m_HoldGrossDuration;
	static FieldInfo m_BranchName;
	static FieldInfo m_EffectiveYield;
	static FieldInfo m_EffectiveYieldBuy1;
	static FieldInfo m_EffectiveYieldBuy2;
	static FieldInfo m_EffectiveYieldBuy3;
	static FieldInfo m_EffectiveYieldSell1;
	static FieldInfo m_EffectiveYieldSell2;
	static FieldInfo m_EffectiveYieldSell3;
	static FieldInfo m_PahakYield;
	static FieldInfo m_PahakYieldBuy1;
	static FieldInfo m_PahakYieldBuy2;
	static FieldInfo m_PahakYieldBuy3;
	static FieldInfo m_PahakYieldSell1;
	static FieldInfo m_PahakYieldSell2;
	static FieldInfo m_PahakYieldSell3;
	static FieldInfo m_Receipt;
	static FieldInfo m_ReceiptBuy1;
	static FieldInfo m_ReceiptBuy2;
	static FieldInfo m_ReceiptBuy3;
	static FieldInfo m_ReceiptSell1;
	static FieldInfo m_ReceiptSell2;
	static FieldInfo m_ReceiptSell3;
	
	/// <summary>
	/// The bond being analysed. UpdateMainItem resets it on each cluster change, and IsValid treats
	/// null as "nothing to calculate", which gates every input handler.
	/// </summary>
	ItemInfo m_MainItem;
	
	#region Component Designer generated code -- Designer Only, NO USER CODE ALLOWED!
	/// <summary>
	/// The value labels in the trade, buy and sell rows follow one naming pattern: Rate, PChange,
	/// Quantity (or Excess), then Column1 to Column5. The caption each column shows comes from the
	/// Init*BondKind methods, not from the designer text.
	/// </summary>
	private System.Windows.Forms.GroupBox groupBox1;
	private LTPanel tableLayoutPanel1;
	private RTLabeltSensitivity m_TradeColumn5;
	private RTLabeltSensitivity m_TradeColumn4;
	private RTLabeltSensitivity m_TradeColumn3;
	private RTLabeltSensitivity m_TradeColumn2;
	private RTLabeltSensitivity m_TradeColumn1;
	private RTLabeltSensitivity m_TradeExcess;
	private RTLabeltSensitivity m_TradePChange;
	private RTLabeltSensitivity m_TradeRate;
	private System.Windows.Forms.Label m_lblTrade;
	private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
	private LabelSensitivity m_TextColumn3;
	private LabelSensitivity m_TextColumn2;
	private LabelSensitivity m_TextColumn5;
	private LabelSensitivity m_TextColumn4;
	private LabelSensitivity m_TextPChange;
	private LabelSensitivity m_TextRate;
	private LabelSensitivity m_TextColumn1;
	private LabelSensitivity m_TextQuantity;
	private LTPanel tableLayoutPanel2;
	private RTLabeltSensitivity m_Sell3Rate;
	private RTLabeltSensitivity m_Sell3Column2;
	private RTLabeltSensitivity m_Sell3Column3;
	private RTLabeltSensitivity m_Sell3PChange;
	private RTLabeltSensitivity m_Sell3Quantity;
	private RTLabeltSensitivity m_Sell3Column1;
	private RTLabeltSensitivity m_Sell2Rate;
	private RTLabeltSensitivity m_Sell2Quantity;
	private RTLabeltSensitivity m_Sell2PChange;
	private RTLabeltSensitivity m_Sell2Column2;
	private RTLabeltSensitivity m_Sell2Column1;
	private RTLabeltSensitivity m_Sell1Column5;
	private RTLabeltSensitivity m_Sell1Column4;
	private RTLabeltSensitivity m_Sell1Column3;
	private RTLabeltSensitivity m_Sell1Column2;
	private RTLabeltSensitivity m_Sell1Column1;
	private RTLabeltSensitivity m_Sell1Quantity;
	private RTLabeltSensitivity m_Sell1PChange;
	private RTLabeltSensitivity m_Sell1Rate;
	private RTLabeltSensitivity m_Sell2Column4;
	private RTLabeltSensitivity m_Sell2Column5;
	private RTLabeltSensitivity m_Sell3Column5;
	private RTLabeltSensitivity m_Sell2Column3;
	private System.Windows.Forms.Label m_lblSell2;
	private RTLabeltSensitivity m_Sell3Column4;
	private System.Windows.Forms.Label m_lblSell3;
	private System.Windows.Forms.Label m_lblSell1;
	private LTPanel tableLayoutPanel3;
	private RTLabeltSensitivity m_Buy3Column1;
	private RTLabeltSensitivity m_Buy3Rate;
	private RTLabeltSensitivity m_Buy3Quantity;
	private RTLabeltSensitivity m_Buy3PChange;
	private RTLabeltSensitivity m_Buy3Column3;
	private RTLabeltSensitivity m_Buy3Column2;
	private RTLabeltSensitivity m_Buy2Column1;
	private RTLabeltSensitivity m_Buy2Rate;
	private RTLabeltSensitivity m_Buy2Quantity;
	private RTLabeltSensitivity m_Buy2PChange;
	private RTLabeltSensitivity m_Buy2Column2;
	private RTLabeltSensitivity m_Buy1Column5;
	private RTLabeltSensitivity m_Buy1Column4;
	private RTLabeltSensitivity m_Buy1Column3;
	private RTLabeltSensitivity m_Buy1Column2;
	private RTLabeltSensitivity m_Buy1Column1;
	private RTLabeltSensitivity m_Buy1Quantity;
	private RTLabeltSensitivity m_Buy1PChange;
	private RTLabeltSensitivity m_Buy1Rate;
	private System.Windows.Forms.Label m_lblBuy1;
	private RTLabeltSensitivity m_Buy2Column4;
	private RTLabeltSensitivity m_Buy2Column5;
	private RTLabeltSensitivity m_Buy3Column5;
	private RTLabeltSensitivity m_Buy2Column3;
	private System.Windows.Forms.Label m_lblBuy2;
	private RTLabeltSensitivity m_Buy3Column4;
	private System.Windows.Forms.Label m_lblBuy3;
	private System.Windows.Forms.TableLayoutPanel PanelResult;
	private System.Windows.Forms.Label label5;
	private Panel panel2;
	private System.Windows.Forms.Label label3;
	private LabelSensitivity m_TextInf;
	private LabelSensitivity m_TextCoupon;
	private System.Windows.Forms.Label label2;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.Label StepLabel;
	private System.Windows.Forms.Button m_StepDown;
	private System.Windows.Forms.Button m_StepUp;
	private InputTextBox m_ChgStepInput;
	private System.Windows.Forms.Button m_YieldDown;
	private System.Windows.Forms.Button m_YieldUp;
	private InputTextBox m_YieldInput;
	private System.Windows.Forms.Button m_RateDown;
	private System.Windows.Forms.Button m_RateUp;
	private InputTextBox m_RateInput;
	private System.Windows.Forms.Button m_CouponDown;
	private System.Windows.Forms.Button m_CouponUp;
	private InputTextBox m_CouponInput;
	private System.Windows.Forms.Button m_InfDown;
	private System.Windows.Forms.Button m_InfUp;
	private InputTextBox m_InfInput;
	private InputTextBox m_SynDiffInput;
	private System.Windows.Forms.Button m_DaysDown;
	private System.Windows.Forms.Button m_DaysUp;
	private InputTextBox m_DaysInput;
	private InputTextBox m_RateDateInput;
	private System.Windows.Forms.Label label4;
	private System.Windows.Forms.Label m_Column1Result;
	private System.Windows.Forms.Label m_Column2Result;
	private System.Windows.Forms.Label m_QuantityResult;
	private System.Windows.Forms.Label m_Column5Result;
	private System.Windows.Forms.Label m_PChangeResult;
	private System.Windows.Forms.Label m_Column3Result;
	private System.Windows.Forms.Label m_Column4Result;
	private System.Windows.Forms.Label m_RateResult;
	
	/// <summary>
	/// Designer layout. The row panels tableLayoutPanel1, 2 and 3 only receive their row caption
	/// labels here. Their value labels are attached as LT children by InitializeLRTControls, so
	/// they are positioned but not added to any Controls collection.
	/// </summary>
	void InitializeComponent()
	{
        this.groupBox1 = new System.Windows.Forms.GroupBox();
        this.panel2 = new System.Windows.Forms.Panel();
        this.label3 = new System.Windows.Forms.Label();
        this.m_TextInf = new LabelSensitivity();
        this.m_TextCoupon = new LabelSensitivity();
        this.label2 = new System.Windows.Forms.Label();
        this.label1 = new System.Windows.Forms.Label();
        this.StepLabel = new System.Windows.Forms.Label();
        this.m_StepDown = new System.Windows.Forms.Button();
        this.m_StepUp = new System.Windows.Forms.Button();
        this.m_ChgStepInput = new InputTextBox();
        this.m_YieldDown = new System.Windows.Forms.Button();
        this.m_YieldUp = new System.Windows.Forms.Button();
        this.m_YieldInput = new InputTextBox();
        this.m_RateDown = new System.Windows.Forms.Button();
        this.m_RateUp = new System.Windows.Forms.Button();
        this.m_RateInput = new InputTextBox();
        this.m_CouponDown = new System.Windows.Forms.Button();
        this.m_CouponUp = new System.Windows.Forms.Button();
        this.m_CouponInput = new InputTextBox();
        this.m_InfDown = new System.Windows.Forms.Button();
        this.m_InfUp = new System.Windows.Forms.Button();
        this.m_InfInput = new InputTextBox();
        this.m_SynDiffInput = new InputTextBox();
        this.m_DaysDown = new System.Windows.Forms.Button();
        this.m_DaysUp = new System.Windows.Forms.Button();
        this.m_DaysInput = new InputTextBox();
        this.m_RateDateInput = new InputTextBox();
        this.label4 = new System.Windows.Forms.Label();
        this.PanelResult = new System.Windows.Forms.TableLayoutPanel();
        this.m_RateResult = new System.Windows.Forms.Label();
        this.m_Column5Result = new System.Windows.Forms.Label();
        this.m_Column4Result = new System.Windows.Forms.Label();
        this.m_Column3Result = new System.Windows.Forms.Label();
        this.m_Column2Result = new System.Windows.Forms.Label();
        this.m_Column1Result = new System.Windows.Forms.Label();
        this.m_QuantityResult = new System.Windows.Forms.Label();
        this.m_PChangeResult = new System.Windows.Forms.Label();
        this.label5 = new System.Windows.Forms.Label();
        this.tableLayoutPanel1 = new LTPanel();
        this.m_TradeColumn5 = new RTLabeltSensitivity();
        this.m_TradeColumn4 = new RTLabeltSensitivity();
        this.m_TradeColumn3 = new RTLabeltSensitivity();
        this.m_TradeColumn2 = new RTLabeltSensitivity();
        this.m_TradeColumn1 = new RTLabeltSensitivity();
        this.m_TradeExcess = new RTLabeltSensitivity();
        this.m_TradePChange = new RTLabeltSensitivity();
        this.m_TradeRate = new RTLabeltSensitivity();
        this.m_lblTrade = new System.Windows.Forms.Label();
        this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
        this.m_TextColumn3 = new LabelSensitivity();
        this.m_TextColumn2 = new LabelSensitivity();
        this.m_TextColumn5 = new LabelSensitivity();
        this.m_TextColumn4 = new LabelSensitivity();
        this.m_TextPChange = new LabelSensitivity();
        this.m_TextRate = new LabelSensitivity();
        this.m_TextColumn1 = new LabelSensitivity();
        this.m_TextQuantity = new LabelSensitivity();
        this.tableLayoutPanel2 = new LTPanel();
        this.m_Sell3Rate = new RTLabeltSensitivity();
        this.m_Sell3Column2 = new RTLabeltSensitivity();
        this.m_Sell3Column3 = new RTLabeltSensitivity();
        this.m_Sell3PChange = new RTLabeltSensitivity();
        this.m_Sell3Quantity = new RTLabeltSensitivity();
        this.m_Sell3Column1 = new RTLabeltSensitivity();
        this.m_Sell2Rate = new RTLabeltSensitivity();
        this.m_Sell2Quantity = new RTLabeltSensitivity();
        this.m_Sell2PChange = new RTLabeltSensitivity();
        this.m_Sell2Column2 = new RTLabeltSensitivity();
        this.m_Sell2Column1 = new RTLabeltSensitivity();
        this.m_Sell1Column5 = new RTLabeltSensitivity();
        this.m_Sell1Column4 = new RTLabeltSensitivity();
        this.m_Sell1Column3 = new RTLabeltSensitivity();
        this.m_Sell1Column2 = new RTLabeltSensitivity();
        this.m_Sell1Column1 = new RTLabeltSensitivity();
        this.m_Sell1Quantity = new RTLabeltSensitivity();
        this.m_Sell1PChange = new RTLabeltSensitivity();
        this.m_Sell1Rate = new RTLabeltSensitivity();
        this.m_Sell2Column4 = new RTLabeltSensitivity();
        this.m_Sell2Column5 = new RTLabeltSensitivity();
        this.m_Sell3Column5 = new RTLabeltSensitivity();
        this.m_Sell2Column3 = new RTLabeltSensitivity();
        this.m_lblSell2 = new System.Windows.Forms.Label();
        this.m_Sell3Column4 = new RTLabeltSensitivity();
        this.m_lblSell3 = new System.Windows.Forms.Label();
        this.m_lblSell1 = new System.Windows.Forms.Label();
        this.tableLayoutPanel3 = new LTPanel();
        this.m_Buy3Column1 = new RTLabeltSensitivity();
        this.m_Buy3Rate = new RTLabeltSensitivity();
        this.m_Buy3Quantity = new RTLabeltSensitivity();
        this.m_Buy3PChange = new RTLabeltSensitivity();
        this.m_Buy3Column3 = new RTLabeltSensitivity();
        this.m_Buy3Column2 = new RTLabeltSensitivity();
        this.m_Buy2Column1 = new RTLabeltSensitivity();
        this.m_Buy2Rate = new RTLabeltSensitivity();
        this.m_Buy2Quantity = new RTLabeltSensitivity();
        this.m_Buy2PChange = new RTLabeltSensitivity();
        this.m_Buy2Column2 = new RTLabeltSensitivity();
        this.m_Buy1Column5 = new RTLabeltSensitivity();
        this.m_Buy1Column4 = new RTLabeltSensitivity();
        this.m_Buy1Column3 = new RTLabeltSensitivity();
        this.m_Buy1Column2 = new RTLabeltSensitivity();
        this.m_Buy1Column1 = new RTLabeltSensitivity();
        this.m_Buy1Quantity = new RTLabeltSensitivity();
        this.m_Buy1PChange = new RTLabeltSensitivity();
        this.m_Buy1Rate = new RTLabeltSensitivity();
        this.m_lblBuy1 = new System.Windows.Forms.Label();
        this.m_Buy2Column4 = new RTLabeltSensitivity();
        this.m_Buy2Column5 = new RTLabeltSensitivity();
        this.m_Buy3Column5 = new RTLabeltSensitivity();
        this.m_Buy2Column3 = new RTLabeltSensitivity();
        this.m_Buy3Column4 = new RTLabeltSensitivity();
        this.m_lblBuy2 = new System.Windows.Forms.Label();
        this.m_lblBuy3 = new System.Windows.Forms.Label();
        this.m_SynDiffDown = new System.Windows.Forms.Button();
        this.m_SynDiffUp = new System.Windows.Forms.Button();
        this.groupBox1.SuspendLayout();
        this.panel2.SuspendLayout();
        this.PanelResult.SuspendLayout();
        this.tableLayoutPanel1.SuspendLayout();
        this.tableLayoutPanel4.SuspendLayout();
        this.tableLayoutPanel2.SuspendLayout();
        this.tableLayoutPanel3.SuspendLayout();
        this.SuspendLayout();
        // 
        // groupBox1
        // 
        this.groupBox1.Controls.Add(this.panel2);
        this.groupBox1.Controls.Add(this.PanelResult);
        this.groupBox1.Controls.Add(this.tableLayoutPanel1);
        this.groupBox1.Controls.Add(this.tableLayoutPanel4);
        this.groupBox1.Controls.Add(this.tableLayoutPanel2);
        this.groupBox1.Controls.Add(this.tableLayoutPanel3);
        this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.groupBox1.Location = new System.Drawing.Point(0, 0);
        this.groupBox1.Margin = new System.Windows.Forms.Padding(1, 1, 1, 1);
        this.groupBox1.Name = "groupBox1";
        this.groupBox1.Size = new System.Drawing.Size(582, 263);
        this.groupBox1.TabIndex = 0;
        this.groupBox1.TabStop = false;
        // 
        // panel2
        // 
        this.panel2.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
        this.panel2.Controls.Add(this.m_SynDiffDown);
        this.panel2.Controls.Add(this.m_SynDiffUp);
        this.panel2.Controls.Add(this.label3);
        this.panel2.Controls.Add(this.m_TextInf);
        this.panel2.Controls.Add(this.m_TextCoupon);
        this.panel2.Controls.Add(this.label2);
        this.panel2.Controls.Add(this.label1);
        this.panel2.Controls.Add(this.StepLabel);
        this.panel2.Controls.Add(this.m_StepDown);
        this.panel2.Controls.Add(this.m_StepUp);
        this.panel2.Controls.Add(this.m_ChgStepInput);
        this.panel2.Controls.Add(this.m_YieldDown);
        this.panel2.Controls.Add(this.m_YieldUp);
        this.panel2.Controls.Add(this.m_YieldInput);
        this.panel2.Controls.Add(this.m_RateDown);
        this.panel2.Controls.Add(this.m_RateUp);
        this.panel2.Controls.Add(this.m_RateInput);
        this.panel2.Controls.Add(this.m_CouponDown);
        this.panel2.Controls.Add(this.m_CouponUp);
        this.panel2.Controls.Add(this.m_CouponInput);
        this.panel2.Controls.Add(this.m_InfDown);
        this.panel2.Controls.Add(this.m_InfUp);
        this.panel2.Controls.Add(this.m_InfInput);
        this.panel2.Controls.Add(this.m_SynDiffInput);
        this.panel2.Controls.Add(this.m_DaysDown);
        this.panel2.Controls.Add(this.m_DaysUp);
        this.panel2.Controls.Add(this.m_DaysInput);
        this.panel2.Controls.Add(this.m_RateDateInput);
        this.panel2.Controls.Add(this.label4);
        this.panel2.Location = new System.Drawing.Point(40, 13);
        this.panel2.Name = "panel2";
        this.panel2.Size = new System.Drawing.Size(537, 42);
        this.panel2.TabIndex = 63;
        // 
        // label3
        // 
        this.label3.Font = new System.Drawing.Font("Miriam", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
        this.label3.Location = new System.Drawing.Point(116, 0);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(71, 14);
        this.label3.TabIndex = 86;
        this.label3.Text = "הפ\' ממשלתי";
        this.label3.TextAlign = ContentAlignment.MiddleLeft;
        this.m_TextInf.BondItemKind = BondItemKind.None;
        this.m_TextInf.Font = new System.Drawing.Font("Miriam", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
        this.m_TextInf.Location = new System.Drawing.Point(192, 0);
        this.m_TextInf.Name = "m_TextInf";
        this.m_TextInf.Size = new System.Drawing.Size(58, 14);
        this.m_TextInf.TabIndex = 85;
        this.m_TextInf.Text = "אינפלציה";
        this.m_TextInf.TextAlign = ContentAlignment.MiddleLeft;
        this.m_TextCoupon.BondItemKind = BondItemKind.None;
        this.m_TextCoupon.Font = new System.Drawing.Font("Miriam", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
        this.m_TextCoupon.Location = new System.Drawing.Point(260, 0);
        this.m_TextCoupon.Name = "m_TextCoupon";
        this.m_TextCoupon.Size = new System.Drawing.Size(49, 14);
        this.m_TextCoupon.TabIndex = 84;
        this.m_TextCoupon.Text = "קופון";
        this.m_TextCoupon.TextAlign = ContentAlignment.MiddleLeft;
        this.label2.Font = new System.Drawing.Font("Miriam", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
        this.label2.Location = new System.Drawing.Point(390, 0);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(52, 14);
        this.label2.TabIndex = 83;
        this.label2.Text = "ת.ברוטו";
        this.label2.TextAlign = ContentAlignment.MiddleLeft;
        this.label1.Font = new System.Drawing.Font("Miriam", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
        this.label1.Location = new System.Drawing.Point(468, 0);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(31, 14);
        this.label1.TabIndex = 82;
        this.label1.Text = "שער";
        this.label1.TextAlign = ContentAlignment.MiddleLeft;
        this.StepLabel.Font = new System.Drawing.Font("Miriam", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
        this.StepLabel.Location = new System.Drawing.Point(331, 0);
        this.StepLabel.Name = "StepLabel";
        this.StepLabel.Size = new System.Drawing.Size(46, 14);
        this.StepLabel.TabIndex = 82;
        this.StepLabel.Text = "מדרגה";
        this.StepLabel.TextAlign = ContentAlignment.MiddleLeft;
        this.m_StepDown.Location = new System.Drawing.Point(373, 27);
        this.m_StepDown.Name = "m_StepDown";
        this.m_StepDown.BackgroundImageLayout = ImageLayout.None;
        this.m_StepDown.FlatAppearance.BorderSize = 0;
        this.m_StepDown.FlatStyle = FlatStyle.Flat;
        this.m_StepDown.Margin = new Padding(0, 0, 0, 0);
        this.m_StepDown.Size = new System.Drawing.Size(17, 12);
        this.m_StepDown.TabIndex = 81;
        this.m_StepDown.TextImageRelation = TextImageRelation.ImageAboveText;
        this.m_StepDown.UseVisualStyleBackColor = true;
        this.m_StepDown.Click += new System.EventHandler(this.m_StepDown_Click);
        this.m_StepUp.Location = new System.Drawing.Point(373, 15);
        this.m_StepUp.Name = "m_StepUp";
        this.m_StepUp.BackgroundImageLayout = ImageLayout.None;
        this.m_StepUp.FlatAppearance.BorderSize = 0;
        this.m_StepUp.FlatStyle = FlatStyle.Flat;
        this.m_StepUp.Margin = new Padding(0, 0, 0, 0);
        this.m_StepUp.Size = new System.Drawing.Size(17, 12);
        this.m_StepUp.TabIndex = 80;
        this.m_StepUp.TextImageRelation = TextImageRelation.ImageAboveText;
        this.m_StepUp.UseVisualStyleBackColor = true;
        this.m_StepUp.Click += new System.EventHandler(this.m_StepUp_Click);
        this.m_ChgStepInput.Location = new System.Drawing.Point(337, 17);
        this.m_ChgStepInput.Name = "m_ChgStepInput";
        this.m_ChgStepInput.BorderStyle = BorderStyle.FixedSingle;
        this.m_ChgStepInput.RightToLeft = RightToLeft.No;
        this.m_ChgStepInput.Size = new System.Drawing.Size(35, 20);
        this.m_ChgStepInput.TabIndex = 79;
        this.m_ChgStepInput.TextAlign = HorizontalAlignment.Center;
        this.m_ChgStepInput.ValueChanged += new System.EventHandler(this.m_ChgStepInput_ValueChanged);
        this.m_YieldDown.Location = new System.Drawing.Point(441, 27);
        this.m_YieldDown.Name = "m_YieldDown";
        this.m_YieldDown.BackgroundImageLayout = ImageLayout.None;
        this.m_YieldDown.FlatAppearance.BorderSize = 0;
        this.m_YieldDown.FlatStyle = FlatStyle.Flat;
        this.m_YieldDown.Margin = new Padding(0, 0, 0, 0);
        this.m_YieldDown.Size = new System.Drawing.Size(17, 12);
        this.m_YieldDown.TabIndex = 78;
        this.m_YieldDown.TextImageRelation = TextImageRelation.ImageAboveText;
        this.m_YieldDown.UseVisualStyleBackColor = true;
        this.m_YieldDown.Click += new System.EventHandler(this.m_YieldDown_Click);
        this.m_YieldUp.Location = new System.Drawing.Point(441, 15);
        this.m_YieldUp.Name = "m_YieldUp";
        this.m_YieldUp.BackgroundImageLayout = ImageLayout.None;
        this.m_YieldUp.FlatAppearance.BorderSize = 0;
        this.m_YieldUp.FlatStyle = FlatStyle.Flat;
        this.m_YieldUp.Margin = new Padding(0, 0, 0, 0);
        this.m_YieldUp.Size = new System.Drawing.Size(17, 12);
        this.m_YieldUp.TabIndex = 77;
        this.m_YieldUp.TextImageRelation = TextImageRelation.ImageAboveText;
        this.m_YieldUp.UseVisualStyleBackColor = true;
        this.m_YieldUp.Click += new System.EventHandler(this.m_YieldUp_Click);
        this.m_YieldInput.Location = new System.Drawing.Point(391, 17);
        this.m_YieldInput.Name = "m_YieldInput";
        this.m_YieldInput.BorderStyle = BorderStyle.FixedSingle;
        this.m_YieldInput.RightToLeft = RightToLeft.No;
        this.m_YieldInput.Size = new System.Drawing.Size(50, 20);
        this.m_YieldInput.TabIndex = 76;
        this.m_YieldInput.TextAlign = HorizontalAlignment.Center;
        this.m_YieldInput.ValueChanged += new System.EventHandler(this.m_YieldInput_ValueChanged);
        this.m_RateDown.Location = new System.Drawing.Point(510, 27);
        this.m_RateDown.Name = "m_RateDown";
        this.m_RateDown.BackgroundImageLayout = ImageLayout.None;
        this.m_RateDown.FlatAppearance.BorderSize = 0;
        this.m_RateDown.FlatStyle = FlatStyle.Flat;
        this.m_RateDown.Margin = new Padding(0, 0, 0, 0);
        this.m_RateDown.Size = new System.Drawing.Size(17, 12);
        this.m_RateDown.TabIndex = 75;
        this.m_RateDown.TextImageRelation = TextImageRelation.ImageAboveText;
        this.m_RateDown.UseVisualStyleBackColor = true;
        this.m_RateDown.Click += new System.EventHandler(this.m_RateDown_Click);
        this.m_RateUp.Location = new System.Drawing.Point(510, 15);
        this.m_RateUp.Name = "m_RateUp";
        this.m_RateUp.BackgroundImageLayout = ImageLayout.None;
        this.m_RateUp.FlatAppearance.BorderSize = 0;
        this.m_RateUp.FlatStyle = FlatStyle.Flat;
        this.m_RateUp.Margin = new Padding(0, 0, 0, 0);
        this.m_RateUp.Size = new System.Drawing.Size(17, 12);
        this.m_RateUp.TabIndex = 74;
        this.m_RateUp.TextImageRelation = TextImageRelation.ImageAboveText;
        this.m_RateUp.UseVisualStyleBackColor = true;
        this.m_RateUp.Click += new System.EventHandler(this.m_RateUp_Click);
        this.m_RateInput.Location = new System.Drawing.Point(459, 17);
        this.m_RateInput.Name = "m_RateInput";
        this.m_RateInput.BorderStyle = BorderStyle.FixedSingle;
        this.m_RateInput.RightToLeft = RightToLeft.No;
        this.m_RateInput.Size = new System.Drawing.Size(50, 20);
        this.m_RateInput.TabIndex = 73;
        this.m_RateInput.TextAlign = HorizontalAlignment.Center;
        this.m_RateInput.ValueChanged += new System.EventHandler(this.m_RateInput_ValueChanged);
        this.m_CouponDown.Location = new System.Drawing.Point(319, 27);
        this.m_CouponDown.Name = "m_CouponDown";
        this.m_CouponDown.BackgroundImageLayout = ImageLayout.None;
        this.m_CouponDown.FlatAppearance.BorderSize = 0;
        this.m_CouponDown.FlatStyle = FlatStyle.Flat;
        this.m_CouponDown.Margin = new Padding(0, 0, 0, 0);
        this.m_CouponDown.Size = new System.Drawing.Size(17, 12);
        this.m_CouponDown.TabIndex = 72;
        this.m_CouponDown.TextImageRelation = TextImageRelation.ImageAboveText;
        this.m_CouponDown.UseVisualStyleBackColor = true;
        this.m_CouponDown.Click += new System.EventHandler(this.m_CouponDown_Click);
        this.m_CouponUp.Location = new System.Drawing.Point(319, 15);
        this.m_CouponUp.Name = "m_CouponUp";
        this.m_CouponUp.BackgroundImageLayout = ImageLayout.None;
        this.m_CouponUp.FlatAppearance.BorderSize = 0;
        this.m_CouponUp.FlatStyle = FlatStyle.Flat;
        this.m_CouponUp.Margin = new Padding(0, 0, 0, 0);
        this.m_CouponUp.Size = new System.Drawing.Size(17, 12);
        this.m_CouponUp.TabIndex = 71;
        this.m_CouponUp.TextImageRelation = TextImageRelation.ImageAboveText;
        this.m_CouponUp.UseVisualStyleBackColor = true;
        this.m_CouponUp.Click += new System.EventHandler(this.m_CouponUp_Click);
        this.m_CouponInput.Location = new System.Drawing.Point(265, 17);
        this.m_CouponInput.Name = "m_CouponInput";
        this.m_CouponInput.BorderStyle = BorderStyle.FixedSingle;
        this.m_CouponInput.RightToLeft = RightToLeft.No;
        this.m_CouponInput.Size = new System.Drawing.Size(54, 20);
        this.m_CouponInput.TabIndex = 70;
        this.m_CouponInput.TextAlign = HorizontalAlignment.Center;
        this.m_CouponInput.ValueChanged += new System.EventHandler(this.m_CouponInput_ValueChanged);
        this.m_InfDown.Location = new System.Drawing.Point(246, 27);
        this.m_InfDown.Name = "m_InfDown";
        this.m_InfDown.BackgroundImageLayout = ImageLayout.None;
        this.m_InfDown.FlatAppearance.BorderSize = 0;
        this.m_InfDown.FlatStyle = FlatStyle.Flat;
        this.m_InfDown.Margin = new Padding(0, 0, 0, 0);
        this.m_InfDown.Size = new System.Drawing.Size(17, 12);
        this.m_InfDown.TabIndex = 69;
        this.m_InfDown.TextImageRelation = TextImageRelation.ImageAboveText;
        this.m_InfDown.UseVisualStyleBackColor = true;
        this.m_InfDown.Click += new System.EventHandler(this.m_InfDown_Click);
        this.m_InfUp.Location = new System.Drawing.Point(246, 15);
        this.m_InfUp.Name = "m_InfUp";
        this.m_InfUp.BackgroundImageLayout = ImageLayout.None;
        this.m_InfUp.FlatAppearance.BorderSize = 0;
        this.m_InfUp.FlatStyle = FlatStyle.Flat;
        this.m_InfUp.Margin = new Padding(0, 0, 0, 0);
        this.m_InfUp.Size = new System.Drawing.Size(17, 12);
        this.m_InfUp.TabIndex = 68;
        this.m_InfUp.TextImageRelation = TextImageRelation.ImageAboveText;
        this.m_InfUp.UseVisualStyleBackColor = true;
        this.m_InfUp.Click += new System.EventHandler(this.m_InfUp_Click);
        this.m_InfInput.Location = new System.Drawing.Point(200, 17);
        this.m_InfInput.Name = "m_InfInput";
        this.m_InfInput.BorderStyle = BorderStyle.FixedSingle;
        this.m_InfInput.RightToLeft = RightToLeft.No;
        this.m_InfInput.Size = new System.Drawing.Size(45, 20);
        this.m_InfInput.TabIndex = 67;
        this.m_InfInput.TextAlign = HorizontalAlignment.Center;
        this.m_InfInput.ValueChanged += new System.EventHandler(this.m_InfInput_ValueChanged);
        this.m_SynDiffInput.Location = new System.Drawing.Point(125, 17);
        this.m_SynDiffInput.Name = "m_SynDiffInput";
        this.m_SynDiffInput.BorderStyle = BorderStyle.FixedSingle;
        this.m_SynDiffInput.RightToLeft = RightToLeft.No;
        this.m_SynDiffInput.Size = new System.Drawing.Size(54, 20);
        this.m_SynDiffInput.TabIndex = 66;
        this.m_SynDiffInput.TextAlign = HorizontalAlignment.Center;
        this.m_SynDiffInput.KeyPress += new KeyPressEventHandler(this.m_SynDiffInput_KeyPress);
        this.m_SynDiffInput.LostFocus += new EventHandler(this.m_SynDiffInput_LostFocus);
        this.m_DaysDown.Location = new System.Drawing.Point(105, 27);
        this.m_DaysDown.Name = "m_DaysDown";
        this.m_DaysDown.BackgroundImageLayout = ImageLayout.None;
        this.m_DaysDown.FlatAppearance.BorderSize = 0;
        this.m_DaysDown.FlatStyle = FlatStyle.Flat;
        this.m_DaysDown.Margin = new Padding(0, 0, 0, 0);
        this.m_DaysDown.Size = new System.Drawing.Size(17, 12);
        this.m_DaysDown.TabIndex = 65;
        this.m_DaysDown.TextImageRelation = TextImageRelation.ImageAboveText;
        this.m_DaysDown.UseVisualStyleBackColor = true;
        this.m_DaysDown.Click += new System.EventHandler(this.m_DaysDown_Click);
        this.m_DaysUp.Location = new System.Drawing.Point(105, 15);
        this.m_DaysUp.Name = "m_DaysUp";
        this.m_DaysUp.BackgroundImageLayout = ImageLayout.None;
        this.m_DaysUp.FlatAppearance.BorderSize = 0;
        this.m_DaysUp.FlatStyle = FlatStyle.Flat;
        this.m_DaysUp.Margin = new Padding(0, 0, 0, 0);
        this.m_DaysUp.Size = new System.Drawing.Size(17, 12);
        this.m_DaysUp.TabIndex = 64;
        this.m_DaysUp.TextImageRelation = TextImageRelation.ImageAboveText;
        this.m_DaysUp.UseVisualStyleBackColor = true;
        this.m_DaysUp.Click += new System.EventHandler(this.m_DaysUp_Click);
        this.m_DaysInput.Location = new System.Drawing.Point(79, 17);
        this.m_DaysInput.Name = "m_DaysInput";
        this.m_DaysInput.BorderStyle = BorderStyle.FixedSingle;
        this.m_DaysInput.RightToLeft = RightToLeft.No;
        this.m_DaysInput.Size = new System.Drawing.Size(25, 20);
        this.m_DaysInput.TabIndex = 63;
        this.m_DaysInput.TextAlign = HorizontalAlignment.Center;
        this.m_DaysInput.ValueChanged += new System.EventHandler(this.m_DaysInput_ValueChanged);
        this.m_RateDateInput.Location = new System.Drawing.Point(1, 17);
        this.m_RateDateInput.Name = "m_RateDateInput";
        this.m_RateDateInput.BorderStyle = BorderStyle.FixedSingle;
        this.m_RateDateInput.RightToLeft = RightToLeft.No;
        this.m_RateDateInput.Size = new System.Drawing.Size(77, 20);
        this.m_RateDateInput.TabIndex = 62;
        this.m_RateDateInput.TextAlign = HorizontalAlignment.Center;
        this.m_RateDateInput.ValueChanged += new System.EventHandler(this.m_RateDateInput_ValueChanged);
        this.label4.Font = new System.Drawing.Font("Miriam", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
        this.label4.Location = new System.Drawing.Point(0, 0);
        this.label4.Name = "label4";
        this.label4.Size = new System.Drawing.Size(76, 14);
        this.label4.TabIndex = 87;
        this.label4.Text = "תאריך ערך";
        this.label4.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // PanelResult
        // 
        this.PanelResult.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
        this.PanelResult.ColumnCount = 9;
        this.PanelResult.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 58F));
        this.PanelResult.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 58F));
        this.PanelResult.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 58F));
        this.PanelResult.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        this.PanelResult.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 58F));
        this.PanelResult.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 58F));
        this.PanelResult.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 58F));
        this.PanelResult.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 58F));
        this.PanelResult.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 58F));
        this.PanelResult.Controls.Add(this.m_RateResult, 1, 0);
        this.PanelResult.Controls.Add(this.m_Column5Result, 8, 0);
        this.PanelResult.Controls.Add(this.m_Column4Result, 7, 0);
        this.PanelResult.Controls.Add(this.m_Column3Result, 6, 0);
        this.PanelResult.Controls.Add(this.m_Column2Result, 5, 0);
        this.PanelResult.Controls.Add(this.m_Column1Result, 4, 0);
        this.PanelResult.Controls.Add(this.m_QuantityResult, 3, 0);
        this.PanelResult.Controls.Add(this.m_PChangeResult, 2, 0);
        this.PanelResult.Controls.Add(this.label5, 0, 0);
        this.PanelResult.Location = new System.Drawing.Point(40, 79);
        this.PanelResult.Name = "PanelResult";
        this.PanelResult.RowCount = 1;
        this.PanelResult.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        this.PanelResult.Size = new System.Drawing.Size(537, 21);
        this.PanelResult.TabIndex = 62;
        this.m_RateResult.BorderStyle = BorderStyle.FixedSingle;
        this.m_RateResult.Location = new System.Drawing.Point(409, 0);
        this.m_RateResult.Name = "m_RateResult";
        this.m_RateResult.RightToLeft = RightToLeft.No;
        this.m_RateResult.Size = new System.Drawing.Size(52, 20);
        this.m_RateResult.TabIndex = 85;
        this.m_RateResult.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Column5Result.BorderStyle = BorderStyle.FixedSingle;
        this.m_Column5Result.Location = new System.Drawing.Point(3, 0);
        this.m_Column5Result.Name = "m_Column5Result";
        this.m_Column5Result.RightToLeft = RightToLeft.No;
        this.m_Column5Result.Size = new System.Drawing.Size(52, 20);
        this.m_Column5Result.TabIndex = 81;
        this.m_Column5Result.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Column4Result.BorderStyle = BorderStyle.FixedSingle;
        this.m_Column4Result.Location = new System.Drawing.Point(61, 0);
        this.m_Column4Result.Name = "m_Column4Result";
        this.m_Column4Result.RightToLeft = RightToLeft.No;
        this.m_Column4Result.Size = new System.Drawing.Size(52, 20);
        this.m_Column4Result.TabIndex = 77;
        this.m_Column4Result.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Column3Result.BorderStyle = BorderStyle.FixedSingle;
        this.m_Column3Result.Location = new System.Drawing.Point(119, 0);
        this.m_Column3Result.Name = "m_Column3Result";
        this.m_Column3Result.RightToLeft = RightToLeft.No;
        this.m_Column3Result.Size = new System.Drawing.Size(52, 20);
        this.m_Column3Result.TabIndex = 74;
        this.m_Column3Result.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Column2Result.BorderStyle = BorderStyle.FixedSingle;
        this.m_Column2Result.Location = new System.Drawing.Point(177, 0);
        this.m_Column2Result.Name = "m_Column2Result";
        this.m_Column2Result.RightToLeft = RightToLeft.No;
        this.m_Column2Result.Size = new System.Drawing.Size(52, 20);
        this.m_Column2Result.TabIndex = 83;
        this.m_Column2Result.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Column1Result.BorderStyle = BorderStyle.FixedSingle;
        this.m_Column1Result.Location = new System.Drawing.Point(235, 0);
        this.m_Column1Result.Name = "m_Column1Result";
        this.m_Column1Result.RightToLeft = RightToLeft.No;
        this.m_Column1Result.Size = new System.Drawing.Size(52, 20);
        this.m_Column1Result.TabIndex = 84;
        this.m_Column1Result.TextAlign = ContentAlignment.MiddleCenter;
        this.m_QuantityResult.BorderStyle = BorderStyle.FixedSingle;
        this.m_QuantityResult.Location = new System.Drawing.Point(293, 0);
        this.m_QuantityResult.Name = "m_QuantityResult";
        this.m_QuantityResult.RightToLeft = RightToLeft.No;
        this.m_QuantityResult.Size = new System.Drawing.Size(67, 20);
        this.m_QuantityResult.TabIndex = 82;
        this.m_QuantityResult.TextAlign = ContentAlignment.MiddleCenter;
        this.m_PChangeResult.BorderStyle = BorderStyle.FixedSingle;
        this.m_PChangeResult.Location = new System.Drawing.Point(351, 0);
        this.m_PChangeResult.Name = "m_PChangeResult";
        this.m_PChangeResult.RightToLeft = RightToLeft.No;
        this.m_PChangeResult.Size = new System.Drawing.Size(52, 20);
        this.m_PChangeResult.TabIndex = 78;
        this.m_PChangeResult.TextAlign = ContentAlignment.MiddleCenter;
        this.label5.BorderStyle = BorderStyle.FixedSingle;
        this.label5.Font = new System.Drawing.Font("Miriam", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
        this.label5.Location = new System.Drawing.Point(467, 0);
        this.label5.Name = "label5";
        this.label5.Size = new System.Drawing.Size(55, 20);
        this.label5.TabIndex = 0;
        this.label5.TextAlign = ContentAlignment.MiddleCenter;
        this.label5.Text = "מחושב";
        // 
        // tableLayoutPanel1
        // 
        this.tableLayoutPanel1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
        this.tableLayoutPanel1.Controls.Add(this.m_lblTrade);
        this.tableLayoutPanel1.Location = new System.Drawing.Point(40, 106);
        this.tableLayoutPanel1.Name = "tableLayoutPanel1";
        this.tableLayoutPanel1.Size = new System.Drawing.Size(537, 17);
        this.tableLayoutPanel1.TabIndex = 30;
        this.m_TradeColumn5.BondItemKind = BondItemKind.None;
        this.m_TradeColumn5.BorderStyle = BorderStyle.FixedSingle;
        this.m_TradeColumn5.Location = new System.Drawing.Point(3, 0);
        this.m_TradeColumn5.Name = "m_TradeColumn5";
        this.m_TradeColumn5.Size = new System.Drawing.Size(52, 15);
        this.m_TradeColumn5.TabIndex = 17;
        this.m_TradeColumn5.TextAlign = ContentAlignment.MiddleCenter;
        this.m_TradeColumn4.BondItemKind = BondItemKind.None;
        this.m_TradeColumn4.BorderStyle = BorderStyle.FixedSingle;
        this.m_TradeColumn4.Location = new System.Drawing.Point(61, 0);
        this.m_TradeColumn4.Name = "m_TradeColumn4";
        this.m_TradeColumn4.Size = new System.Drawing.Size(52, 15);
        this.m_TradeColumn4.TabIndex = 16;
        this.m_TradeColumn4.TextAlign = ContentAlignment.MiddleCenter;
        this.m_TradeColumn3.BondItemKind = BondItemKind.None;
        this.m_TradeColumn3.BorderStyle = BorderStyle.FixedSingle;
        this.m_TradeColumn3.Location = new System.Drawing.Point(119, 0);
        this.m_TradeColumn3.Name = "m_TradeColumn3";
        this.m_TradeColumn3.Size = new System.Drawing.Size(52, 15);
        this.m_TradeColumn3.TabIndex = 15;
        this.m_TradeColumn3.TextAlign = ContentAlignment.MiddleCenter;
        this.m_TradeColumn2.BondItemKind = BondItemKind.None;
        this.m_TradeColumn2.BorderStyle = BorderStyle.FixedSingle;
        this.m_TradeColumn2.Location = new System.Drawing.Point(177, 0);
        this.m_TradeColumn2.Name = "m_TradeColumn2";
        this.m_TradeColumn2.Size = new System.Drawing.Size(52, 15);
        this.m_TradeColumn2.TabIndex = 14;
        this.m_TradeColumn2.TextAlign = ContentAlignment.MiddleCenter;
        this.m_TradeColumn1.BondItemKind = BondItemKind.None;
        this.m_TradeColumn1.BorderStyle = BorderStyle.FixedSingle;
        this.m_TradeColumn1.Location = new System.Drawing.Point(235, 0);
        this.m_TradeColumn1.Name = "m_TradeColumn1";
        this.m_TradeColumn1.Size = new System.Drawing.Size(52, 15);
        this.m_TradeColumn1.TabIndex = 13;
        this.m_TradeColumn1.TextAlign = ContentAlignment.MiddleCenter;
        this.m_TradeExcess.BondItemKind = BondItemKind.None;
        this.m_TradeExcess.BorderStyle = BorderStyle.FixedSingle;
        this.m_TradeExcess.Location = new System.Drawing.Point(293, 0);
        this.m_TradeExcess.Name = "m_TradeExcess";
        this.m_TradeExcess.Size = new System.Drawing.Size(67, 15);
        this.m_TradeExcess.TabIndex = 12;
        this.m_TradeExcess.TextAlign = ContentAlignment.MiddleCenter;
        this.m_TradePChange.BondItemKind = BondItemKind.None;
        this.m_TradePChange.BorderStyle = BorderStyle.FixedSingle;
        this.m_TradePChange.Location = new System.Drawing.Point(366, 0);
        this.m_TradePChange.Name = "m_TradePChange";
        this.m_TradePChange.Size = new System.Drawing.Size(52, 15);
        this.m_TradePChange.TabIndex = 11;
        this.m_TradePChange.TextAlign = ContentAlignment.MiddleCenter;
        this.m_TradeRate.BondItemKind = BondItemKind.None;
        this.m_TradeRate.BorderStyle = BorderStyle.FixedSingle;
        this.m_TradeRate.Location = new System.Drawing.Point(424, 0);
        this.m_TradeRate.Name = "m_TradeRate";
        this.m_TradeRate.Size = new System.Drawing.Size(52, 15);
        this.m_TradeRate.TabIndex = 10;
        this.m_TradeRate.TextAlign = ContentAlignment.MiddleCenter;
        this.m_lblTrade.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
        this.m_lblTrade.Font = new System.Drawing.Font("Miriam", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
        this.m_lblTrade.Location = new System.Drawing.Point(482, 0);
        this.m_lblTrade.Name = "m_lblTrade";
        this.m_lblTrade.Size = new System.Drawing.Size(47, 15);
        this.m_lblTrade.TabIndex = 0;
        this.m_lblTrade.Text = "מסחר";
        // 
        // tableLayoutPanel4
        // 
        this.tableLayoutPanel4.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
        this.tableLayoutPanel4.ColumnCount = 8;
        this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 58F));
        this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 58F));
        this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 58F));
        this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 58F));
        this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 58F));
        this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 58F));
        this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 58F));
        this.tableLayoutPanel4.Controls.Add(this.m_TextColumn3, 5, 0);
        this.tableLayoutPanel4.Controls.Add(this.m_TextColumn2, 4, 0);
        this.tableLayoutPanel4.Controls.Add(this.m_TextColumn5, 7, 0);
        this.tableLayoutPanel4.Controls.Add(this.m_TextColumn4, 6, 0);
        this.tableLayoutPanel4.Controls.Add(this.m_TextPChange, 1, 0);
        this.tableLayoutPanel4.Controls.Add(this.m_TextRate, 0, 0);
        this.tableLayoutPanel4.Controls.Add(this.m_TextColumn1, 3, 0);
        this.tableLayoutPanel4.Controls.Add(this.m_TextQuantity, 2, 0);
        this.tableLayoutPanel4.Location = new System.Drawing.Point(40, 61);
        this.tableLayoutPanel4.Name = "tableLayoutPanel4";
        this.tableLayoutPanel4.RowCount = 1;
        this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        this.tableLayoutPanel4.Size = new System.Drawing.Size(484, 15);
        this.tableLayoutPanel4.TabIndex = 33;
        this.m_TextColumn3.BondItemKind = BondItemKind.None;
        this.m_TextColumn3.Font = new System.Drawing.Font("Miriam", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
        this.m_TextColumn3.Location = new System.Drawing.Point(124, 0);
        this.m_TextColumn3.Name = "m_TextColumn3";
        this.m_TextColumn3.Size = new System.Drawing.Size(47, 14);
        this.m_TextColumn3.TabIndex = 8;
        this.m_TextColumn3.Text = "יחסית";
        this.m_TextColumn3.TextAlign = ContentAlignment.MiddleCenter;
        this.m_TextColumn2.BondItemKind = BondItemKind.None;
        this.m_TextColumn2.Font = new System.Drawing.Font("Miriam", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
        this.m_TextColumn2.Location = new System.Drawing.Point(182, 0);
        this.m_TextColumn2.Name = "m_TextColumn2";
        this.m_TextColumn2.Size = new System.Drawing.Size(47, 14);
        this.m_TextColumn2.TabIndex = 7;
        this.m_TextColumn2.Text = "נומינל";
        this.m_TextColumn2.TextAlign = ContentAlignment.MiddleCenter;
        this.m_TextColumn5.BondItemKind = BondItemKind.None;
        this.m_TextColumn5.Font = new System.Drawing.Font("Miriam", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
        this.m_TextColumn5.Location = new System.Drawing.Point(8, 0);
        this.m_TextColumn5.Name = "m_TextColumn5";
        this.m_TextColumn5.Size = new System.Drawing.Size(47, 14);
        this.m_TextColumn5.TabIndex = 6;
        this.m_TextColumn5.Text = "למכירה";
        this.m_TextColumn5.TextAlign = ContentAlignment.MiddleCenter;
        this.m_TextColumn4.BondItemKind = BondItemKind.None;
        this.m_TextColumn4.Font = new System.Drawing.Font("Miriam", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
        this.m_TextColumn4.Location = new System.Drawing.Point(66, 0);
        this.m_TextColumn4.Name = "m_TextColumn4";
        this.m_TextColumn4.Size = new System.Drawing.Size(47, 14);
        this.m_TextColumn4.TabIndex = 5;
        this.m_TextColumn4.Text = "לקניה";
        this.m_TextColumn4.TextAlign = ContentAlignment.MiddleCenter;
        this.m_TextPChange.BondItemKind = BondItemKind.None;
        this.m_TextPChange.Font = new System.Drawing.Font("Miriam", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
        this.m_TextPChange.Location = new System.Drawing.Point(35, 0);
        this.m_TextPChange.Name = "m_TextPChange";
        this.m_TextPChange.Size = new System.Drawing.Size(47, 14);
        this.m_TextPChange.TabIndex = 4;
        this.m_TextPChange.Text = "שינוי %";
        this.m_TextPChange.TextAlign = ContentAlignment.MiddleCenter;
        this.m_TextRate.BondItemKind = BondItemKind.None;
        this.m_TextRate.Font = new System.Drawing.Font("Miriam", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
        this.m_TextRate.Location = new System.Drawing.Point(411, 0);
        this.m_TextRate.Name = "m_TextRate";
        this.m_TextRate.Size = new System.Drawing.Size(47, 14);
        this.m_TextRate.TabIndex = 3;
        this.m_TextRate.Text = "שער";
        this.m_TextRate.TextAlign = ContentAlignment.MiddleCenter;
        this.m_TextColumn1.BondItemKind = BondItemKind.None;
        this.m_TextColumn1.Font = new System.Drawing.Font("Miriam", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
        this.m_TextColumn1.Location = new System.Drawing.Point(240, 0);
        this.m_TextColumn1.Name = "m_TextColumn1";
        this.m_TextColumn1.Size = new System.Drawing.Size(47, 14);
        this.m_TextColumn1.TabIndex = 2;
        this.m_TextColumn1.Text = "אפקטי";
        this.m_TextColumn1.TextAlign = ContentAlignment.MiddleCenter;
        this.m_TextQuantity.BondItemKind = BondItemKind.None;
        this.m_TextQuantity.Font = new System.Drawing.Font("Miriam", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
        this.m_TextQuantity.Location = new System.Drawing.Point(298, 0);
        this.m_TextQuantity.Name = "m_TextQuantity";
        this.m_TextQuantity.Size = new System.Drawing.Size(67, 14);
        this.m_TextQuantity.TabIndex = 1;
        this.m_TextQuantity.Text = "עודף";
        this.m_TextQuantity.TextAlign = ContentAlignment.MiddleCenter;
        // 
        // tableLayoutPanel2
        // 
        this.tableLayoutPanel2.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
        this.tableLayoutPanel2.Controls.Add(this.m_lblSell2);
        this.tableLayoutPanel2.Controls.Add(this.m_lblSell3);
        this.tableLayoutPanel2.Controls.Add(this.m_lblSell1);
        this.tableLayoutPanel2.Location = new System.Drawing.Point(40, 189);
        this.tableLayoutPanel2.Name = "tableLayoutPanel2";
        this.tableLayoutPanel2.RightToLeft = RightToLeft.Yes;
        this.tableLayoutPanel2.Size = new System.Drawing.Size(537, 61);
        this.tableLayoutPanel2.TabIndex = 32;
        this.m_Sell3Rate.BondItemKind = BondItemKind.None;
        this.m_Sell3Rate.BorderStyle = BorderStyle.FixedSingle;
        this.m_Sell3Rate.Location = new System.Drawing.Point(424, 41);
        this.m_Sell3Rate.Name = "m_Sell3Rate";
        this.m_Sell3Rate.Size = new System.Drawing.Size(52, 15);
        this.m_Sell3Rate.TabIndex = 36;
        this.m_Sell3Rate.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Sell3Column2.BondItemKind = BondItemKind.None;
        this.m_Sell3Column2.BorderStyle = BorderStyle.FixedSingle;
        this.m_Sell3Column2.Location = new System.Drawing.Point(177, 41);
        this.m_Sell3Column2.Name = "m_Sell3Column2";
        this.m_Sell3Column2.Size = new System.Drawing.Size(52, 15);
        this.m_Sell3Column2.TabIndex = 32;
        this.m_Sell3Column2.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Sell3Column3.BondItemKind = BondItemKind.None;
        this.m_Sell3Column3.BorderStyle = BorderStyle.FixedSingle;
        this.m_Sell3Column3.Location = new System.Drawing.Point(119, 41);
        this.m_Sell3Column3.Name = "m_Sell3Column3";
        this.m_Sell3Column3.Size = new System.Drawing.Size(52, 15);
        this.m_Sell3Column3.TabIndex = 30;
        this.m_Sell3Column3.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Sell3PChange.BondItemKind = BondItemKind.None;
        this.m_Sell3PChange.BorderStyle = BorderStyle.FixedSingle;
        this.m_Sell3PChange.Location = new System.Drawing.Point(366, 41);
        this.m_Sell3PChange.Name = "m_Sell3PChange";
        this.m_Sell3PChange.Size = new System.Drawing.Size(52, 15);
        this.m_Sell3PChange.TabIndex = 29;
        this.m_Sell3PChange.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Sell3Quantity.BondItemKind = BondItemKind.None;
        this.m_Sell3Quantity.BorderStyle = BorderStyle.FixedSingle;
        this.m_Sell3Quantity.Location = new System.Drawing.Point(293, 41);
        this.m_Sell3Quantity.Name = "m_Sell3Quantity";
        this.m_Sell3Quantity.Size = new System.Drawing.Size(67, 15);
        this.m_Sell3Quantity.TabIndex = 33;
        this.m_Sell3Quantity.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Sell3Column1.BondItemKind = BondItemKind.None;
        this.m_Sell3Column1.BorderStyle = BorderStyle.FixedSingle;
        this.m_Sell3Column1.Location = new System.Drawing.Point(235, 41);
        this.m_Sell3Column1.Name = "m_Sell3Column1";
        this.m_Sell3Column1.Size = new System.Drawing.Size(52, 15);
        this.m_Sell3Column1.TabIndex = 31;
        this.m_Sell3Column1.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Sell2Rate.BondItemKind = BondItemKind.None;
        this.m_Sell2Rate.BorderStyle = BorderStyle.FixedSingle;
        this.m_Sell2Rate.Location = new System.Drawing.Point(424, 21);
        this.m_Sell2Rate.Name = "m_Sell2Rate";
        this.m_Sell2Rate.Size = new System.Drawing.Size(52, 15);
        this.m_Sell2Rate.TabIndex = 27;
        this.m_Sell2Rate.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Sell2Quantity.BondItemKind = BondItemKind.None;
        this.m_Sell2Quantity.BorderStyle = BorderStyle.FixedSingle;
        this.m_Sell2Quantity.Location = new System.Drawing.Point(293, 21);
        this.m_Sell2Quantity.Name = "m_Sell2Quantity";
        this.m_Sell2Quantity.Size = new System.Drawing.Size(67, 15);
        this.m_Sell2Quantity.TabIndex = 26;
        this.m_Sell2Quantity.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Sell2PChange.BondItemKind = BondItemKind.None;
        this.m_Sell2PChange.BorderStyle = BorderStyle.FixedSingle;
        this.m_Sell2PChange.Location = new System.Drawing.Point(366, 21);
        this.m_Sell2PChange.Name = "m_Sell2PChange";
        this.m_Sell2PChange.Size = new System.Drawing.Size(52, 15);
        this.m_Sell2PChange.TabIndex = 25;
        this.m_Sell2PChange.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Sell2Column2.BondItemKind = BondItemKind.None;
        this.m_Sell2Column2.BorderStyle = BorderStyle.FixedSingle;
        this.m_Sell2Column2.Location = new System.Drawing.Point(177, 21);
        this.m_Sell2Column2.Name = "m_Sell2Column2";
        this.m_Sell2Column2.Size = new System.Drawing.Size(52, 15);
        this.m_Sell2Column2.TabIndex = 23;
        this.m_Sell2Column2.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Sell2Column1.BondItemKind = BondItemKind.None;
        this.m_Sell2Column1.BorderStyle = BorderStyle.FixedSingle;
        this.m_Sell2Column1.Location = new System.Drawing.Point(235, 21);
        this.m_Sell2Column1.Name = "m_Sell2Column1";
        this.m_Sell2Column1.Size = new System.Drawing.Size(52, 15);
        this.m_Sell2Column1.TabIndex = 20;
        this.m_Sell2Column1.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Sell1Column5.BondItemKind = BondItemKind.None;
        this.m_Sell1Column5.BorderStyle = BorderStyle.FixedSingle;
        this.m_Sell1Column5.Location = new System.Drawing.Point(3, 0);
        this.m_Sell1Column5.Name = "m_Sell1Column5";
        this.m_Sell1Column5.Size = new System.Drawing.Size(52, 15);
        this.m_Sell1Column5.TabIndex = 17;
        this.m_Sell1Column5.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Sell1Column4.BondItemKind = BondItemKind.None;
        this.m_Sell1Column4.BorderStyle = BorderStyle.FixedSingle;
        this.m_Sell1Column4.Location = new System.Drawing.Point(61, 0);
        this.m_Sell1Column4.Name = "m_Sell1Column4";
        this.m_Sell1Column4.Size = new System.Drawing.Size(52, 15);
        this.m_Sell1Column4.TabIndex = 16;
        this.m_Sell1Column4.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Sell1Column3.BondItemKind = BondItemKind.None;
        this.m_Sell1Column3.BorderStyle = BorderStyle.FixedSingle;
        this.m_Sell1Column3.Location = new System.Drawing.Point(119, 0);
        this.m_Sell1Column3.Name = "m_Sell1Column3";
        this.m_Sell1Column3.Size = new System.Drawing.Size(52, 15);
        this.m_Sell1Column3.TabIndex = 15;
        this.m_Sell1Column3.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Sell1Column2.BondItemKind = BondItemKind.None;
        this.m_Sell1Column2.BorderStyle = BorderStyle.FixedSingle;
        this.m_Sell1Column2.Location = new System.Drawing.Point(177, 0);
        this.m_Sell1Column2.Name = "m_Sell1Column2";
        this.m_Sell1Column2.Size = new System.Drawing.Size(52, 15);
        this.m_Sell1Column2.TabIndex = 14;
        this.m_Sell1Column2.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Sell1Column1.BondItemKind = BondItemKind.None;
        this.m_Sell1Column1.BorderStyle = BorderStyle.FixedSingle;
        this.m_Sell1Column1.Location = new System.Drawing.Point(235, 0);
        this.m_Sell1Column1.Name = "m_Sell1Column1";
        this.m_Sell1Column1.Size = new System.Drawing.Size(52, 15);
        this.m_Sell1Column1.TabIndex = 13;
        this.m_Sell1Column1.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Sell1Quantity.BondItemKind = BondItemKind.None;
        this.m_Sell1Quantity.BorderStyle = BorderStyle.FixedSingle;
        this.m_Sell1Quantity.Location = new System.Drawing.Point(293, 0);
        this.m_Sell1Quantity.Name = "m_Sell1Quantity";
        this.m_Sell1Quantity.Size = new System.Drawing.Size(67, 15);
        this.m_Sell1Quantity.TabIndex = 12;
        this.m_Sell1Quantity.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Sell1PChange.BondItemKind = BondItemKind.None;
        this.m_Sell1PChange.BorderStyle = BorderStyle.FixedSingle;
        this.m_Sell1PChange.Location = new System.Drawing.Point(366, 0);
        this.m_Sell1PChange.Name = "m_Sell1PChange";
        this.m_Sell1PChange.Size = new System.Drawing.Size(52, 15);
        this.m_Sell1PChange.TabIndex = 11;
        this.m_Sell1PChange.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Sell1Rate.BondItemKind = BondItemKind.None;
        this.m_Sell1Rate.BorderStyle = BorderStyle.FixedSingle;
        this.m_Sell1Rate.Location = new System.Drawing.Point(424, 0);
        this.m_Sell1Rate.Name = "m_Sell1Rate";
        this.m_Sell1Rate.Size = new System.Drawing.Size(52, 15);
        this.m_Sell1Rate.TabIndex = 10;
        this.m_Sell1Rate.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Sell2Column4.BondItemKind = BondItemKind.None;
        this.m_Sell2Column4.BorderStyle = BorderStyle.FixedSingle;
        this.m_Sell2Column4.Location = new System.Drawing.Point(61, 21);
        this.m_Sell2Column4.Name = "m_Sell2Column4";
        this.m_Sell2Column4.Size = new System.Drawing.Size(52, 15);
        this.m_Sell2Column4.TabIndex = 24;
        this.m_Sell2Column4.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Sell2Column5.BondItemKind = BondItemKind.None;
        this.m_Sell2Column5.BorderStyle = BorderStyle.FixedSingle;
        this.m_Sell2Column5.Location = new System.Drawing.Point(3, 21);
        this.m_Sell2Column5.Name = "m_Sell2Column5";
        this.m_Sell2Column5.Size = new System.Drawing.Size(52, 15);
        this.m_Sell2Column5.TabIndex = 22;
        this.m_Sell2Column5.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Sell3Column5.BondItemKind = BondItemKind.None;
        this.m_Sell3Column5.BorderStyle = BorderStyle.FixedSingle;
        this.m_Sell3Column5.Location = new System.Drawing.Point(3, 41);
        this.m_Sell3Column5.Name = "m_Sell3Column5";
        this.m_Sell3Column5.Size = new System.Drawing.Size(52, 15);
        this.m_Sell3Column5.TabIndex = 35;
        this.m_Sell3Column5.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Sell2Column3.BondItemKind = BondItemKind.None;
        this.m_Sell2Column3.BorderStyle = BorderStyle.FixedSingle;
        this.m_Sell2Column3.Location = new System.Drawing.Point(119, 21);
        this.m_Sell2Column3.Name = "m_Sell2Column3";
        this.m_Sell2Column3.Size = new System.Drawing.Size(52, 15);
        this.m_Sell2Column3.TabIndex = 21;
        this.m_Sell2Column3.TextAlign = ContentAlignment.MiddleCenter;
        this.m_lblSell2.Font = new System.Drawing.Font("Miriam", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
        this.m_lblSell2.Location = new System.Drawing.Point(482, 21);
        this.m_lblSell2.Name = "m_lblSell2";
        this.m_lblSell2.Size = new System.Drawing.Size(47, 15);
        this.m_lblSell2.TabIndex = 19;
        this.m_lblSell2.Text = "מכירה2";
        this.m_Sell3Column4.BondItemKind = BondItemKind.None;
        this.m_Sell3Column4.BorderStyle = BorderStyle.FixedSingle;
        this.m_Sell3Column4.Location = new System.Drawing.Point(61, 41);
        this.m_Sell3Column4.Name = "m_Sell3Column4";
        this.m_Sell3Column4.Size = new System.Drawing.Size(52, 15);
        this.m_Sell3Column4.TabIndex = 34;
        this.m_Sell3Column4.TextAlign = ContentAlignment.MiddleCenter;
        this.m_lblSell3.Font = new System.Drawing.Font("Miriam", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
        this.m_lblSell3.Location = new System.Drawing.Point(482, 41);
        this.m_lblSell3.Name = "m_lblSell3";
        this.m_lblSell3.Size = new System.Drawing.Size(47, 15);
        this.m_lblSell3.TabIndex = 28;
        this.m_lblSell3.Text = "מכירה3";
        this.m_lblSell1.Font = new System.Drawing.Font("Miriam", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
        this.m_lblSell1.Location = new System.Drawing.Point(482, 0);
        this.m_lblSell1.Name = "m_lblSell1";
        this.m_lblSell1.Size = new System.Drawing.Size(47, 15);
        this.m_lblSell1.TabIndex = 0;
        this.m_lblSell1.Text = "מכירה1";
        // 
        // tableLayoutPanel3
        // 
        this.tableLayoutPanel3.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
        this.tableLayoutPanel3.Controls.Add(this.m_lblBuy1);
        this.tableLayoutPanel3.Controls.Add(this.m_lblBuy2);
        this.tableLayoutPanel3.Controls.Add(this.m_lblBuy3);
        this.tableLayoutPanel3.Location = new System.Drawing.Point(40, 127);
        this.tableLayoutPanel3.Name = "tableLayoutPanel3";
        this.tableLayoutPanel3.RightToLeft = RightToLeft.Yes;
        this.tableLayoutPanel3.Size = new System.Drawing.Size(537, 61);
        this.tableLayoutPanel3.TabIndex = 31;
        this.m_Buy3Column1.BondItemKind = BondItemKind.None;
        this.m_Buy3Column1.BorderStyle = BorderStyle.FixedSingle;
        this.m_Buy3Column1.Location = new System.Drawing.Point(235, 41);
        this.m_Buy3Column1.Name = "m_Buy3Column1";
        this.m_Buy3Column1.Size = new System.Drawing.Size(52, 15);
        this.m_Buy3Column1.TabIndex = 36;
        this.m_Buy3Column1.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Buy3Rate.BondItemKind = BondItemKind.None;
        this.m_Buy3Rate.BorderStyle = BorderStyle.FixedSingle;
        this.m_Buy3Rate.Location = new System.Drawing.Point(424, 41);
        this.m_Buy3Rate.Name = "m_Buy3Rate";
        this.m_Buy3Rate.Size = new System.Drawing.Size(52, 15);
        this.m_Buy3Rate.TabIndex = 32;
        this.m_Buy3Rate.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Buy3Quantity.BondItemKind = BondItemKind.None;
        this.m_Buy3Quantity.BorderStyle = BorderStyle.FixedSingle;
        this.m_Buy3Quantity.Location = new System.Drawing.Point(293, 41);
        this.m_Buy3Quantity.Name = "m_Buy3Quantity";
        this.m_Buy3Quantity.Size = new System.Drawing.Size(67, 15);
        this.m_Buy3Quantity.TabIndex = 30;
        this.m_Buy3Quantity.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Buy3PChange.BondItemKind = BondItemKind.None;
        this.m_Buy3PChange.BorderStyle = BorderStyle.FixedSingle;
        this.m_Buy3PChange.Location = new System.Drawing.Point(366, 41);
        this.m_Buy3PChange.Name = "m_Buy3PChange";
        this.m_Buy3PChange.Size = new System.Drawing.Size(52, 15);
        this.m_Buy3PChange.TabIndex = 29;
        this.m_Buy3PChange.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Buy3Column3.BondItemKind = BondItemKind.None;
        this.m_Buy3Column3.BorderStyle = BorderStyle.FixedSingle;
        this.m_Buy3Column3.Location = new System.Drawing.Point(119, 41);
        this.m_Buy3Column3.Name = "m_Buy3Column3";
        this.m_Buy3Column3.Size = new System.Drawing.Size(52, 15);
        this.m_Buy3Column3.TabIndex = 33;
        this.m_Buy3Column3.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Buy3Column2.BondItemKind = BondItemKind.None;
        this.m_Buy3Column2.BorderStyle = BorderStyle.FixedSingle;
        this.m_Buy3Column2.Location = new System.Drawing.Point(177, 41);
        this.m_Buy3Column2.Name = "m_Buy3Column2";
        this.m_Buy3Column2.Size = new System.Drawing.Size(52, 15);
        this.m_Buy3Column2.TabIndex = 31;
        this.m_Buy3Column2.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Buy2Column1.BondItemKind = BondItemKind.None;
        this.m_Buy2Column1.BorderStyle = BorderStyle.FixedSingle;
        this.m_Buy2Column1.Location = new System.Drawing.Point(235, 21);
        this.m_Buy2Column1.Name = "m_Buy2Column1";
        this.m_Buy2Column1.Size = new System.Drawing.Size(52, 15);
        this.m_Buy2Column1.TabIndex = 27;
        this.m_Buy2Column1.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Buy2Rate.BondItemKind = BondItemKind.None;
        this.m_Buy2Rate.BorderStyle = BorderStyle.FixedSingle;
        this.m_Buy2Rate.Location = new System.Drawing.Point(424, 21);
        this.m_Buy2Rate.Name = "m_Buy2Rate";
        this.m_Buy2Rate.Size = new System.Drawing.Size(52, 15);
        this.m_Buy2Rate.TabIndex = 26;
        this.m_Buy2Rate.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Buy2Quantity.BondItemKind = BondItemKind.None;
        this.m_Buy2Quantity.BorderStyle = BorderStyle.FixedSingle;
        this.m_Buy2Quantity.Location = new System.Drawing.Point(293, 21);
        this.m_Buy2Quantity.Name = "m_Buy2Quantity";
        this.m_Buy2Quantity.Size = new System.Drawing.Size(67, 15);
        this.m_Buy2Quantity.TabIndex = 25;
        this.m_Buy2Quantity.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Buy2PChange.BondItemKind = BondItemKind.None;
        this.m_Buy2PChange.BorderStyle = BorderStyle.FixedSingle;
        this.m_Buy2PChange.Location = new System.Drawing.Point(366, 21);
        this.m_Buy2PChange.Name = "m_Buy2PChange";
        this.m_Buy2PChange.Size = new System.Drawing.Size(52, 15);
        this.m_Buy2PChange.TabIndex = 23;
        this.m_Buy2PChange.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Buy2Column2.BondItemKind = BondItemKind.None;
        this.m_Buy2Column2.BorderStyle = BorderStyle.FixedSingle;
        this.m_Buy2Column2.Location = new System.Drawing.Point(177, 21);
        this.m_Buy2Column2.Name = "m_Buy2Column2";
        this.m_Buy2Column2.Size = new System.Drawing.Size(52, 15);
        this.m_Buy2Column2.TabIndex = 20;
        this.m_Buy2Column2.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Buy1Column5.BondItemKind = BondItemKind.None;
        this.m_Buy1Column5.BorderStyle = BorderStyle.FixedSingle;
        this.m_Buy1Column5.Location = new System.Drawing.Point(3, 0);
        this.m_Buy1Column5.Name = "m_Buy1Column5";
        this.m_Buy1Column5.Size = new System.Drawing.Size(52, 15);
        this.m_Buy1Column5.TabIndex = 17;
        this.m_Buy1Column5.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Buy1Column4.BondItemKind = BondItemKind.None;
        this.m_Buy1Column4.BorderStyle = BorderStyle.FixedSingle;
        this.m_Buy1Column4.Location = new System.Drawing.Point(61, 0);
        this.m_Buy1Column4.Name = "m_Buy1Column4";
        this.m_Buy1Column4.Size = new System.Drawing.Size(52, 15);
        this.m_Buy1Column4.TabIndex = 16;
        this.m_Buy1Column4.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Buy1Column3.BondItemKind = BondItemKind.None;
        this.m_Buy1Column3.BorderStyle = BorderStyle.FixedSingle;
        this.m_Buy1Column3.Location = new System.Drawing.Point(119, 0);
        this.m_Buy1Column3.Name = "m_Buy1Column3";
        this.m_Buy1Column3.Size = new System.Drawing.Size(52, 15);
        this.m_Buy1Column3.TabIndex = 15;
        this.m_Buy1Column3.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Buy1Column2.BondItemKind = BondItemKind.None;
        this.m_Buy1Column2.BorderStyle = BorderStyle.FixedSingle;
        this.m_Buy1Column2.Location = new System.Drawing.Point(177, 0);
        this.m_Buy1Column2.Name = "m_Buy1Column2";
        this.m_Buy1Column2.Size = new System.Drawing.Size(52, 15);
        this.m_Buy1Column2.TabIndex = 14;
        this.m_Buy1Column2.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Buy1Column1.BondItemKind = BondItemKind.None;
        this.m_Buy1Column1.BorderStyle = BorderStyle.FixedSingle;
        this.m_Buy1Column1.Location = new System.Drawing.Point(235, 0);
        this.m_Buy1Column1.Name = "m_Buy1Column1";
        this.m_Buy1Column1.Size = new System.Drawing.Size(52, 15);
        this.m_Buy1Column1.TabIndex = 13;
        this.m_Buy1Column1.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Buy1Quantity.BondItemKind = BondItemKind.None;
        this.m_Buy1Quantity.BorderStyle = BorderStyle.FixedSingle;
        this.m_Buy1Quantity.Location = new System.Drawing.Point(293, 0);
        this.m_Buy1Quantity.Name = "m_Buy1Quantity";
        this.m_Buy1Quantity.Size = new System.Drawing.Size(67, 15);
        this.m_Buy1Quantity.TabIndex = 12;
        this.m_Buy1Quantity.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Buy1PChange.BondItemKind = BondItemKind.None;
        this.m_Buy1PChange.BorderStyle = BorderStyle.FixedSingle;
        this.m_Buy1PChange.Location = new System.Drawing.Point(366, 0);
        this.m_Buy1PChange.Name = "m_Buy1PChange";
        this.m_Buy1PChange.Size = new System.Drawing.Size(52, 15);
        this.m_Buy1PChange.TabIndex = 11;
        this.m_Buy1PChange.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Buy1Rate.BondItemKind = BondItemKind.None;
        this.m_Buy1Rate.BorderStyle = BorderStyle.FixedSingle;
        this.m_Buy1Rate.Location = new System.Drawing.Point(424, 0);
        this.m_Buy1Rate.Name = "m_Buy1Rate";
        this.m_Buy1Rate.Size = new System.Drawing.Size(52, 15);
        this.m_Buy1Rate.TabIndex = 10;
        this.m_Buy1Rate.TextAlign = ContentAlignment.MiddleCenter;
        this.m_lblBuy1.Font = new System.Drawing.Font("Miriam", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
        this.m_lblBuy1.Location = new System.Drawing.Point(482, 0);
        this.m_lblBuy1.Name = "m_lblBuy1";
        this.m_lblBuy1.Size = new System.Drawing.Size(47, 15);
        this.m_lblBuy1.TabIndex = 0;
        this.m_lblBuy1.Text = "קניה1";
        this.m_Buy2Column4.BondItemKind = BondItemKind.None;
        this.m_Buy2Column4.BorderStyle = BorderStyle.FixedSingle;
        this.m_Buy2Column4.Location = new System.Drawing.Point(61, 21);
        this.m_Buy2Column4.Name = "m_Buy2Column4";
        this.m_Buy2Column4.Size = new System.Drawing.Size(52, 15);
        this.m_Buy2Column4.TabIndex = 24;
        this.m_Buy2Column4.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Buy2Column5.BondItemKind = BondItemKind.None;
        this.m_Buy2Column5.BorderStyle = BorderStyle.FixedSingle;
        this.m_Buy2Column5.Location = new System.Drawing.Point(3, 21);
        this.m_Buy2Column5.Name = "m_Buy2Column5";
        this.m_Buy2Column5.Size = new System.Drawing.Size(52, 15);
        this.m_Buy2Column5.TabIndex = 22;
        this.m_Buy2Column5.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Buy3Column5.BondItemKind = BondItemKind.None;
        this.m_Buy3Column5.BorderStyle = BorderStyle.FixedSingle;
        this.m_Buy3Column5.Location = new System.Drawing.Point(3, 41);
        this.m_Buy3Column5.Name = "m_Buy3Column5";
        this.m_Buy3Column5.Size = new System.Drawing.Size(52, 15);
        this.m_Buy3Column5.TabIndex = 35;
        this.m_Buy3Column5.TextAlign = ContentAlignment.MiddleCenter;
        this.m_Buy2Column3.BondItemKind = BondItemKind.None;
        this.m_Buy2Column3.BorderStyle = BorderStyle.FixedSingle;
        this.m_Buy2Column3.Location = new System.Drawing.Point(119, 21);
        this.m_Buy2Column3.Name = "m_Buy2Column3";
        this.m_Buy2Column3.Size = new System.Drawing.Size(52, 15);
        this.m_Buy2Column3.TabIndex = 21;
        this.m_Buy2Column3.TextAlign = ContentAlignment.MiddleCenter;
        this.m_lblBuy2.Font = new System.Drawing.Font("Miriam", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
        this.m_lblBuy2.Location = new System.Drawing.Point(482, 21);
        this.m_lblBuy2.Name = "m_lblBuy2";
        this.m_lblBuy2.Size = new System.Drawing.Size(47, 14);
        this.m_lblBuy2.TabIndex = 19;
        this.m_lblBuy2.Text = "קניה2";
        this.m_Buy3Column4.BondItemKind = BondItemKind.None;
        this.m_Buy3Column4.BorderStyle = BorderStyle.FixedSingle;
        this.m_Buy3Column4.Location = new System.Drawing.Point(61, 41);
        this.m_Buy3Column4.Name = "m_Buy3Column4";
        this.m_Buy3Column4.Size = new System.Drawing.Size(52, 15);
        this.m_Buy3Column4.TabIndex = 34;
        this.m_Buy3Column4.TextAlign = ContentAlignment.MiddleCenter;
        this.m_lblBuy3.Font = new System.Drawing.Font("Miriam", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
        this.m_lblBuy3.Location = new System.Drawing.Point(482, 41);
        this.m_lblBuy3.Name = "m_lblBuy3";
        this.m_lblBuy3.Size = new System.Drawing.Size(47, 15);
        this.m_lblBuy3.TabIndex = 28;
        this.m_lblBuy3.Text = "קניה3";
        this.m_SynDiffDown.Location = new System.Drawing.Point(180, 27);
        this.m_SynDiffDown.Name = "m_SynDiffDown";
        this.m_SynDiffDown.BackgroundImageLayout = ImageLayout.None;
        this.m_SynDiffDown.FlatAppearance.BorderSize = 0;
        this.m_SynDiffDown.FlatStyle = FlatStyle.Flat;
        this.m_SynDiffDown.Margin = new Padding(0, 0, 0, 0);
        this.m_SynDiffDown.Size = new System.Drawing.Size(17, 12);
        this.m_SynDiffDown.TabIndex = 89;
        this.m_SynDiffDown.TextImageRelation = TextImageRelation.ImageAboveText;
        this.m_SynDiffDown.UseVisualStyleBackColor = true;
        this.m_SynDiffDown.Click += new System.EventHandler(this.m_SynDiffDown_Click);
        this.m_SynDiffUp.Location = new System.Drawing.Point(180, 15);
        this.m_SynDiffUp.Name = "m_SynDiffUp";
        this.m_SynDiffUp.BackgroundImageLayout = ImageLayout.None;
        this.m_SynDiffUp.FlatAppearance.BorderSize = 0;
        this.m_SynDiffUp.FlatStyle = FlatStyle.Flat;
        this.m_SynDiffUp.Margin = new Padding(0, 0, 0, 0);
        this.m_SynDiffUp.Size = new System.Drawing.Size(17, 12);
        this.m_SynDiffUp.TabIndex = 88;
        this.m_SynDiffUp.TextImageRelation = TextImageRelation.ImageAboveText;
        this.m_SynDiffUp.UseVisualStyleBackColor = true;
        this.m_SynDiffUp.Click += new System.EventHandler(this.m_SynDiffUp_Click);
        // 
        // BondSensitivity
        // 
        this.BackColor = System.Drawing.SystemColors.Control;
        this.Controls.Add(this.groupBox1);
        this.Name = "BondSensitivity";
        this.RightToLeft = RightToLeft.Yes;
        this.Size = new System.Drawing.Size(582, 263);
        this.groupBox1.ResumeLayout(false);
        this.panel2.ResumeLayout(false);
        this.panel2.PerformLayout();
        this.PanelResult.ResumeLayout(false);
        this.tableLayoutPanel1.ResumeLayout(false);
        this.tableLayoutPanel4.ResumeLayout(false);
        this.tableLayoutPanel2.ResumeLayout(false);
        this.tableLayoutPanel3.ResumeLayout(false);
        this.ResumeLayout(false);
    }
    
	#endregion Component Designer generated code

/*LRT controls*/
private void InitializeLRTControls()
{
    // Registers every value label as an LT child of its row panel. These LTControls lists are what
    // UpdateLTRLabelValue, SetLTControlsItem, ResetControlValues, SetControlsBondKind and
    // UpdateDrawingParams walk, so a label left out here never receives an item, a bond kind or
    // live updates.
    tableLayoutPanel1.LTControls.Add(m_TradeColumn5);
    tableLayoutPanel1.LTControls.Add(m_TradeColumn4);
    tableLayoutPanel1.LTControls.Add(m_TradeColumn3);
    tableLayoutPanel1.LTControls.Add(m_TradeColumn2);
    tableLayoutPanel1.LTControls.Add(m_TradeColumn1);
    tableLayoutPanel1.LTControls.Add(m_TradeExcess);
    tableLayoutPanel1.LTControls.Add(m_TradePChange);
    tableLayoutPanel1.LTControls.Add(m_TradeRate);
    tableLayoutPanel1.Controls.Add(m_lblTrade);
        
    tableLayoutPanel2.LTControls.Add(m_Sell3Rate);
    tableLayoutPanel2.LTControls.Add(m_Sell3Column2);
    tableLayoutPanel2.LTControls.Add(m_Sell3Column3);
    tableLayoutPanel2.LTControls.Add(m_Sell3PChange);
    tableLayoutPanel2.LTControls.Add(m_Sell3Quantity);
    tableLayoutPanel2.LTControls.Add(m_Sell3Column1);
    tableLayoutPanel2.LTControls.Add(m_Sell2Rate);
    tableLayoutPanel2.LTControls.Add(m_Sell2Quantity);
    tableLayoutPanel2.LTControls.Add(m_Sell2PChange);
    tableLayoutPanel2.LTControls.Add(m_Sell2Column2);
    tableLayoutPanel2.LTControls.Add(m_Sell2Column1);
    tableLayoutPanel2.LTControls.Add(m_Sell1Column5);
    tableLayoutPanel2.LTControls.Add(m_Sell1Column4);
    tableLayoutPanel2.LTControls.Add(m_Sell1Column3);
    tableLayoutPanel2.LTControls.Add(m_Sell1Column2);
    tableLayoutPanel2.LTControls.Add(m_Sell1Column1);
    tableLayoutPanel2.LTControls.Add(m_Sell1Quantity);
    tableLayoutPanel2.LTControls.Add(m_Sell1PChange);
    tableLayoutPanel2.LTControls.Add(m_Sell1Rate);
    tableLayoutPanel2.LTControls.Add(m_Sell2Column4);
    tableLayoutPanel2.LTControls.Add(m_Sell2Column5);
    tableLayoutPanel2.LTControls.Add(m_Sell3Column5);
    tableLayoutPanel2.LTControls.Add(m_Sell2Column3);
    tableLayoutPanel2.LTControls.Add(m_Sell3Column4);
    
    tableLayoutPanel3.LTControls.Add(m_Buy3Column1);
    tableLayoutPanel3.LTControls.Add(m_Buy3Rate);
    tableLayoutPanel3.LTControls.Add(m_Buy3Quantity);
    tableLayoutPanel3.LTControls.Add(m_Buy3PChange);
    tableLayoutPanel3.LTControls.Add(m_Buy3Column3);
    tableLayoutPanel3.LTControls.Add(m_Buy3Column2);
    
    tableLayoutPanel3.LTControls.Add(m_Buy2Column1);
    tableLayoutPanel3.LTControls.Add(m_Buy2Rate);
    tableLayoutPanel3.LTControls.Add(m_Buy2Quantity);
    tableLayoutPanel3.LTControls.Add(m_Buy2PChange);
    tableLayoutPanel3.LTControls.Add(m_Buy2Column2);
    tableLayoutPanel3.LTControls.Add(m_Buy1Column5);
    tableLayoutPanel3.LTControls.Add(m_Buy1Column4);
    tableLayoutPanel3.LTControls.Add(m_Buy1Column3);
    tableLayoutPanel3.LTControls.Add(m_Buy1Column2);
    tableLayoutPanel3.LTControls.Add(m_Buy1Column1);
    tableLayoutPanel3.LTControls.Add(m_Buy1Quantity);
    tableLayoutPanel3.LTControls.Add(m_Buy1PChange);
    tableLayoutPanel3.LTControls.Add(m_Buy1Rate);
    
    tableLayoutPanel3.LTControls.Add(m_Buy2Column4);
    tableLayoutPanel3.LTControls.Add(m_Buy2Column5);
    tableLayoutPanel3.LTControls.Add(m_Buy3Column5);
    tableLayoutPanel3.LTControls.Add(m_Buy2Column3);
    tableLayoutPanel3.LTControls.Add(m_Buy3Column4);   
}

/// <summary>
/// Runs on the GUI timer. It retries the one-time setup until SetFirstValues succeeds, and it
/// refreshes highlight and repaint state on every tick.
/// </summary>
protected override void HandleGuiTimer(object sender, EventArgs e)
{
	base.HandleGuiTimer(sender, e);
	
	using (TimedLock.Lock(this))
	{
		// Stays false while the main item has no usable price, so each tick keeps trying to fill
		// the inputs until the data arrives.
		if (!m_IsValuesInitOk)
		{
			InitRtLabels();
			UpdateItemValues();
		}
		
		// Lets each real-time label age its highlight and repaint only when it reports that it
		// needs to.
		UpdateDrawingParams();
	}
}

/// <summary>
/// Applies the default style's font to the whole control, then the three named styles to their
/// control groups.
/// </summary>
protected override void OnSkinChanged()
{
	base.OnSkinChanged();
	
	DrawStyle tds = GetDrawStyle();
	
	Font = tds.Font;
	BackColor = BackColor;
	ForeColor = ForeColor;
	
	SetSkinGroupSkins();
}


/// <summary>
/// The style names TextCaption, CalcInput and CalcResult select which DrawStyle each group
/// receives. GetDrawStyle returning null for a name leaves that group unchanged.
/// </summary>
void SetSkinGroupSkins()
{
	InitSkinGroupControls();
	
	DrawStyle tds = GetDrawStyle("TextCaption");
	SetSkinGroupValues(m_SkinTextControls, tds);
	
	tds = GetDrawStyle("CalcInput");
	SetSkinGroupValues(m_SkinInputControls, tds);
	
	tds = GetDrawStyle("CalcResult");
	SetSkinGroupValues(m_SkinResultControls, tds);
}

/// <summary>
/// Copies the foreground colour, background colour and font onto every control in the list. It does
/// nothing when either the list or the style is missing.
/// </summary>
void SetSkinGroupValues(List<System.Windows.Forms.Control> controls, DrawStyle tds)
{
	if (controls == null || tds == null) return;
	
	for(int i = 0; i < controls.Count; i++)
	{
		controls[i].ForeColor = tds.ForeColor;
		controls[i].BackColor = tds.BackColor;
		controls[i].Font = tds.Font;
	}
}

/// <summary>
/// Builds the three lists once. The m_SkinTextControls null check is the only guard, so the lists
/// are never rebuilt or extended after the first call.
/// </summary>
void InitSkinGroupControls()
{
	if (m_SkinTextControls != null) return;
	
	m_SkinTextControls = new List<Control>();
	m_SkinTextControls.Add(label1);
	m_SkinTextControls.Add(label2);
	m_SkinTextControls.Add(StepLabel);
	m_SkinTextControls.Add(label3);
	m_SkinTextControls.Add(label4);
	m_SkinTextControls.Add(label5);

	m_SkinTextControls.Add(m_TextCoupon);
	m_SkinTextControls.Add(m_TextInf);
	m_SkinTextControls.Add(m_TextRate);
	m_SkinTextControls.Add(m_TextPChange);
	m_SkinTextControls.Add(m_TextQuantity);
	m_SkinTextControls.Add(m_TextColumn1);
	m_SkinTextControls.Add(m_TextColumn2);
	m_SkinTextControls.Add(m_TextColumn3);
	m_SkinTextControls.Add(m_TextColumn4);
	m_SkinTextControls.Add(m_TextColumn5);
	
	m_SkinTextControls.Add(m_lblTrade);
	m_SkinTextControls.Add(m_lblBuy1);	
	m_SkinTextControls.Add(m_lblBuy2);
	m_SkinTextControls.Add(m_lblBuy3);	
	m_SkinTextControls.Add(m_lblSell1);
	m_SkinTextControls.Add(m_lblSell2);
	m_SkinTextControls.Add(m_lblSell3);	
	
	m_SkinInputControls = new List<Control>();
	m_SkinInputControls.Add(m_RateInput);
	m_SkinInputControls.Add(m_YieldInput);
	m_SkinInputControls.Add(m_ChgStepInput);
	m_SkinInputControls.Add(m_CouponInput);
	m_SkinInputControls.Add(m_InfInput);
	m_SkinInputControls.Add(m_SynDiffInput);
	m_SkinInputControls.Add(m_DaysInput);
	m_SkinInputControls.Add(m_RateDateInput);
	
	m_SkinResultControls = new List<Control>();
	m_SkinResultControls.Add(m_RateResult);
	m_SkinResultControls.Add(m_PChangeResult);
	m_SkinResultControls.Add(m_QuantityResult);
	m_SkinResultControls.Add(m_Column1Result);
	m_SkinResultControls.Add(m_Column2Result);
	m_SkinResultControls.Add(m_Column3Result);
	m_SkinResultControls.Add(m_Column4Result);
	m_SkinResultControls.Add(m_Column5Result);
}

/// <summary>
/// Loads the arrow images once and shares the same two bitmap instances across all seven pairs of
/// up and down buttons.
/// </summary>
void InitButtonsResource()
{
    var upbmp = ImageLoader.Load("__up.png");
    var downbmp = ImageLoader.Load("__down.png");
    
    // If either image is missing, every button keeps no background image, rather than some buttons
    // showing an arrow and others not.
    if (upbmp == null || downbmp == null) return;
    
    m_RateUp.BackgroundImage = upbmp;
    m_RateDown.BackgroundImage = downbmp;
    
    m_YieldUp.BackgroundImage = upbmp;
    m_YieldDown.BackgroundImage = downbmp;
    
    m_StepUp.BackgroundImage = upbmp;
    m_StepDown.BackgroundImage = downbmp;
    
    m_CouponUp.BackgroundImage = upbmp;
    m_CouponDown.BackgroundImage = downbmp;
    
    m_InfUp.BackgroundImage = upbmp;
    m_InfDown.BackgroundImage = downbmp;
    
    m_DaysUp.BackgroundImage = upbmp;
    m_DaysDown.BackgroundImage = downbmp;
    
    m_SynDiffDown.BackgroundImage = downbmp;
    m_SynDiffUp.BackgroundImage = upbmp;
}

/// <summary>
/// Classifies the bond by its exact sector text, so a sector name that differs by one character
/// falls through to the variable-coupon test. A null item or no sector data returns None before
/// that test runs.
/// </summary>
BondItemKind GetBondItemKind(Item item)
{
	if (item == null) return BondItemKind.None;
	
	// Reads the sector value for the item through the static m_BranchName descriptor, which
	// InitFieldsList maps to the "sector" symbol.
	var objdata = CoreClient.GetData(item, m_BranchName, null);
	if (objdata == null) return BondItemKind.None;
	
	if (objdata is string)
	{
		string branchName = (string)objdata;
		if (branchName == "רצף אג\"ח מדינה - שחר")
		{
			return BondItemKind.Shahar;
		}
		else if (branchName == "רצף אג\"ח מדינה-גילון-רבית משתנה")
		{
			return BondItemKind.Gilon;
		}
		else if (branchName == "רצף אג\"ח מדינה - גליל" || 
			branchName == "רצף אג\"ח גליל שגיא גבע וכפיר")
		{
			return BondItemKind.Galil;
		}
		else if (branchName == "רצף אג\"ח גלבוע-ממשלתי-רבית משתנה")
		{
			return BondItemKind.Glboa;
		}
		else if (branchName == "רצף מקמ")
		{
			return BondItemKind.Makam;
		}
	}
	
	// A bond whose sector matched none of the names but whose is_variable_coupon flag is set is
	// shown with the Gilon column layout.
	if (IsVariableCoupon(item))
	{
		return BondItemKind.Gilon;
	}
	
	return BondItemKind.Other;
}

/// <summary>
/// Walks an LT tree and sets the kind on every sensitivity label, which picks the field or caption
/// registered for that kind. Anything else is treated as a container and searched recursively.
/// </summary>
void SetControlsBondKind(ILTControl root, BondItemKind kind)
{
	foreach(ILTControl lt in root.LTControls)
	{
		RTLabeltSensitivity rlt = lt as RTLabeltSensitivity;
		if (rlt != null)
		{
			rlt.BondItemKind = kind;
			continue;
		}
		
		LabelSensitivity llt = lt as LabelSensitivity;
		if (llt != null)
		{
			llt.BondItemKind = kind;
			continue;
		}
		
		SetControlsBondKind(lt, kind);
	}
}

/// <summary>
/// Walks the WinForms tree. Caption labels are set directly, LT panels switch to the LT walker
/// above, and any other control is searched for children.
/// </summary>
void SetControlsBondKind(Control root, BondItemKind kind)
{
	foreach(Control c in root.Controls)
	{
		LabelSensitivity llt = c as LabelSensitivity;
		if (llt != null)
		{
			llt.BondItemKind = kind;
		}
		else if (c is ILTControl)
		{
			SetControlsBondKind((ILTControl)c, kind);
		}
		else
		{
			SetControlsBondKind(c, kind);
		}
	}
}

/// <summary>
/// Detaches the item from every real-time label in an LT tree, recursing into nested LT panels, so
/// the labels stop matching cluster updates.
/// </summary>
void ResetControlValues(ILTControl root)
{
	foreach (ILTControl lt in root.LTControls)
	{
		if (lt is LTPanel)
		{
			ResetControlValues(lt);
		}
		else
		{
			LTRTLabel ltrt = lt as LTRTLabel;
			if (ltrt != null)
			{
				ltrt.Item = null;
			}
		}
	}
}

/// <summary>
/// Clears the form when no bond is selected: LT trees lose their item, text boxes are emptied, and
/// only WinForms labels whose name contains "Result" are blanked, so caption labels keep their
/// text.
/// </summary>
void ResetControlValues(Control root)
{
	foreach (Control c in root.Controls)
	{
		if (c is ILTControl)
		{
			ResetControlValues((ILTControl)c);
		}
		else if (c is TextBox)
		{
			(c as TextBox).Text = "";
		}
		else if (c is System.Windows.Forms.Label)
		{
			System.Windows.Forms.Label lc = (c as System.Windows.Forms.Label);
			// This depends on naming. Renaming a result label so that it lacks "Result" would
			// leave a stale value on screen after the bond is removed.
			if (lc.Name.Contains("Result"))
			{
				lc.Text = "";
			}
		}
		else
		{
			ResetControlValues(c);
		}
	}
}

/// <summary>
/// Sets up the labels on first activation, then applies any cluster change that arrived while the
/// control was inactive.
/// </summary>
protected override void OnControlActivate(bool firstTime)
{
	base.OnControlActivate(firstTime);
	
	if (firstTime)
	{
		InitRtLabels();
	}
	
	UpdateClusterView();
}

/// <summary>
/// After a core connection the field descriptors are refetched unconditionally, because descriptors
/// from an earlier connection may no longer be valid.
/// </summary>
protected override bool OnConnectToCore()
{
	if(!base.OnConnectToCore())
		return false;
	
	InitFieldsList(true);
	
	return true;
}

/// <summary>
/// Labels are set up here as well as on activation. InitRtLabels does nothing until the control is
/// active.
/// </summary>
public override bool Initialize()
{	
	bool ri = base.Initialize();
	
	InitRtLabels();
	
	return ri;
}

/// <summary>
/// Set once the per-kind field and caption tables are filled, so that a second call does not
/// register the same kinds again.
/// </summary>
bool m_RtLabelsInited;

/// <summary>
/// Fills each label's per-kind tables after the field descriptors exist. If InitFieldsList reports
/// invalid fields, the tables stay empty and a later call tries again.
/// </summary>
void InitRtLabels()
{
	// The inactive check comes first, so an inactive control neither fetches fields nor touches
	// the cluster.
	if (!ActiveStatus || m_RtLabelsInited) return;
	
	if (InitFieldsList())
	{
		InitOtherBondKind(BondItemKind.Other);
		InitOtherBondKind(BondItemKind.Shahar);
		InitOtherBondKind(BondItemKind.Galil);
		
		InitVariableBondKind(BondItemKind.Gilon);
		InitVariableBondKind(BondItemKind.Kfir);
		InitVariableBondKind(BondItemKind.Glboa);
		
		InitMakamBondKind(BondItemKind.Makam);
		
		// Only reached when all three Init*BondKind passes ran, so a failure in InitFieldsList
		// keeps the retry path open.
		m_RtLabelsInited = true;
	}
	
	// The cluster is enabled even when field setup failed, so it can still deliver item changes
	// that trigger a later retry.
	Cluster.Enabled = true;
}

/// <summary>
/// Maps the fixed-coupon layout. Columns 1 to 5 take gross, net and relative hold yield, then gross
/// yield on buying and on selling, for the trade row and each of the six book levels. Other, Shahar
/// and Galil share this mapping.
/// </summary>
private void InitOtherBondKind(BondItemKind bkind)
{
	//*==============*ROW 1= 
	m_TradeRate.FieldsList.Add(bkind, m_LastTrade);
	m_TradePChange.FieldsList.Add(bkind, m_LastChp);
	m_TradeExcess.FieldsList.Add(bkind, m_Excess);
		
	m_TradeColumn1.FieldsList.Add(bkind, m_HoldGrossYield);
	m_TradeColumn2.FieldsList.Add(bkind, m_HoldNetYield);
	m_TradeColumn3.FieldsList.Add(bkind, m_HoldGrossYieldRel);
	m_TradeColumn4.FieldsList.Add(bkind, m_BuyGrossYield);
	m_TradeColumn5.FieldsList.Add(bkind, m_SellGrossYield);
		
	//*==============*ROW 2= 
	m_Buy1Rate.FieldsList.Add(bkind, m_BuyRate);
	m_Buy1PChange.FieldsList.Add(bkind, m_BuyChg);
	m_Buy1Quantity.FieldsList.Add(bkind, m_BuyQ);
	
	m_Buy1Column1.FieldsList.Add(bkind, m_BuyHoldYield);
	m_Buy1Column2.FieldsList.Add(bkind, m_BuyHoldNetYield);
	m_Buy1Column3.FieldsList.Add(bkind, m_BuyHoldRelYield);
	m_Buy1Column4.FieldsList.Add(bkind, m_BuyGrossYieldBuy1);
	m_Buy1Column5.FieldsList.Add(bkind, m_SellGrossYieldBuy1);
		
	//*==============*ROW 3= 
	m_Buy2Rate.FieldsList.Add(bkind, m_BuyRate2);
	m_Buy2PChange.FieldsList.Add(bkind, m_BuyChg2);
	m_Buy2Quantity.FieldsList.Add(bkind, m_BuyQ2);
	
	m_Buy2Column1.FieldsList.Add(bkind, m_BuyHoldYield2);
	m_Buy2Column2.FieldsList.Add(bkind, m_BuyHoldNetYield2);
	m_Buy2Column3.FieldsList.Add(bkind, m_BuyHoldRelYield2);
	m_Buy2Column4.FieldsList.Add(bkind, m_BuyGrossYieldBuy2);
	m_Buy2Column5.FieldsList.Add(bkind, m_SellGrossYieldBuy2);
		
	//*==============*ROW 4= 
	m_Buy3Rate.FieldsList.Add(bkind, m_BuyRate3);
	m_Buy3PChange.FieldsList.Add(bkind, m_BuyChg3);
	m_Buy3Quantity.FieldsList.Add(bkind, m_BuyQ3);
	
	m_Buy3Column1.FieldsList.Add(bkind, m_BuyHoldYield3);
	m_Buy3Column2.FieldsList.Add(bkind, m_BuyHoldNetYield3);
	m_Buy3Column3.FieldsList.Add(bkind, m_BuyHoldRelYield3);
	m_Buy3Column4.FieldsList.Add(bkind, m_BuyGrossYieldBuy3);
	m_Buy3Column5.FieldsList.Add(bkind, m_SellGrossYieldBuy3);
		
	//*==============*ROW 5= 
	m_Sell1Rate.FieldsList.Add(bkind, m_SellRate);
	m_Sell1PChange.FieldsList.Add(bkind, m_SellChg);
	m_Sell1Quantity.FieldsList.Add(bkind, m_SellQ);
	
	m_Sell1Column1.FieldsList.Add(bkind, m_SellHoldYield);
	m_Sell1Column2.FieldsList.Add(bkind, m_SellHoldNetYield);
	m_Sell1Column3.FieldsList.Add(bkind, m_SellHoldRelYield);
	m_Sell1Column4.FieldsList.Add(bkind, m_BuyGrossYieldSell1);
	m_Sell1Column5.FieldsList.Add(bkind, m_SellGrossYieldSell1);
		
	//*==============*ROW 6= 
	m_Sell2Rate.FieldsList.Add(bkind, m_SellRate2);
	m_Sell2PChange.FieldsList.Add(bkind, m_SellChg2);
	m_Sell2Quantity.FieldsList.Add(bkind, m_SellQ2);
	
	m_Sell2Column1.FieldsList.Add(bkind, m_SellHoldYield2);
	m_Sell2Column2.FieldsList.Add(bkind, m_SellHoldNetYield2);
	m_Sell2Column3.FieldsList.Add(bkind, m_SellHoldRelYield2);
	m_Sell2Column4.FieldsList.Add(bkind, m_BuyGrossYieldSell2);
	m_Sell2Column5.FieldsList.Add(bkind, m_SellGrossYieldSell2);
		
	//*==============*ROW 7= 
	m_Sell3Rate.FieldsList.Add(bkind, m_SellRate3);
	m_Sell3PChange.FieldsList.Add(bkind, m_SellChg3);
	m_Sell3Quantity.FieldsList.Add(bkind, m_SellQ3);
	
	m_Sell3Column1.FieldsList.Add(bkind, m_SellHoldYield3);
	m_Sell3Column2.FieldsList.Add(bkind, m_SellHoldNetYield3);
	m_Sell3Column3.FieldsList.Add(bkind, m_SellHoldRelYield3);
	m_Sell3Column4.FieldsList.Add(bkind, m_BuyGrossYieldSell3);
	m_Sell3Column5.FieldsList.Add(bkind, m_SellGrossYieldSell3);
		
	//*==============*ROW 8= LabelSesitivity
	m_TextRate.TextList.Add(bkind, "שער");
	m_TextPChange.TextList.Add(bkind, "שינוי %");
	m_TextQuantity.TextList.Add(bkind, "עודף");
	m_TextColumn1.TextList.Add(bkind, "ברוטו");
	m_TextColumn2.TextList.Add(bkind, "נטו");
	m_TextColumn3.TextList.Add(bkind, "יחסית");
	m_TextColumn4.TextList.Add(bkind, "לקניה");
	m_TextColumn5.TextList.Add(bkind, "למכירה");
	m_TextCoupon.TextList.Add(bkind, "קופון");
	m_TextInf.TextList.Add(bkind, "אינפלציה");
}

/// <summary>
/// Maps the variable-coupon layout. It matches the fixed one for the first three columns, but
/// columns 4 and 5 show the pari and plus yields. It is registered for Gilon, Kfir and Glboa.
/// </summary>
private void InitVariableBondKind(BondItemKind bkind)
{
	//*==============*ROW 1= 
	m_TradeRate.FieldsList.Add(bkind, m_LastTrade);
	m_TradePChange.FieldsList.Add(bkind, m_LastChp);
	m_TradeExcess.FieldsList.Add(bkind, m_Excess);
		
	m_TradeColumn1.FieldsList.Add(bkind, m_HoldGrossYield);
	m_TradeColumn2.FieldsList.Add(bkind, m_HoldNetYield);
	m_TradeColumn3.FieldsList.Add(bkind, m_HoldGrossYieldRel);
	m_TradeColumn4.FieldsList.Add(bkind, m_HoldGrossPari);
	m_TradeColumn5.FieldsList.Add(bkind, m_PlusYield);
		
	//*==============*ROW 2= 
	m_Buy1Rate.FieldsList.Add(bkind, m_BuyRate);
	m_Buy1PChange.FieldsList.Add(bkind, m_BuyChg);
	m_Buy1Quantity.FieldsList.Add(bkind, m_BuyQ);
	
	m_Buy1Column1.FieldsList.Add(bkind, m_BuyHoldYield);
	m_Buy1Column2.FieldsList.Add(bkind, m_BuyHoldNetYield);
	m_Buy1Column3.FieldsList.Add(bkind, m_BuyHoldRelYield);
	m_Buy1Column4.FieldsList.Add(bkind, m_HoldGrossPariBuy1);
	m_Buy1Column5.FieldsList.Add(bkind, m_PlusYieldBuy1);
		
	//*==============*ROW 3= 
	m_Buy2Rate.FieldsList.Add(bkind, m_BuyRate2);
	m_Buy2PChange.FieldsList.Add(bkind, m_BuyChg2);
	m_Buy2Quantity.FieldsList.Add(bkind, m_BuyQ2);
	
	m_Buy2Column1.FieldsList.Add(bkind, m_BuyHoldYield2);
	m_Buy2Column2.FieldsList.Add(bkind, m_BuyHoldNetYield2);
	m_Buy2Column3.FieldsList.Add(bkind, m_BuyHoldRelYield2);
	m_Buy2Column4.FieldsList.Add(bkind, m_HoldGrossPariBuy2);
	m_Buy2Column5.FieldsList.Add(bkind, m_PlusYieldBuy2);
		
	//*==============*ROW 4= 
	m_Buy3Rate.FieldsList.Add(bkind, m_BuyRate3);
	m_Buy3PChange.FieldsList.Add(bkind, m_BuyChg3);
	m_Buy3Quantity.FieldsList.Add(bkind, m_BuyQ3);
	
	m_Buy3Column1.FieldsList.Add(bkind, m_BuyHoldYield3);
	m_Buy3Column2.FieldsList.Add(bkind, m_BuyHoldNetYield3);
	m_Buy3Column3.FieldsList.Add(bkind, m_BuyHoldRelYield3);
	m_Buy3Column4.FieldsList.Add(bkind, m_HoldGrossPariBuy3);
	m_Buy3Column5.FieldsList.Add(bkind, m_PlusYieldBuy3);
		
	//*==============*ROW 5= 
	m_Sell1Rate.FieldsList.Add(bkind, m_SellRate);
	m_Sell1PChange.FieldsList.Add(bkind, m_SellChg);
	m_Sell1Quantity.FieldsList.Add(bkind, m_SellQ);
	
	m_Sell1Column1.FieldsList.Add(bkind, m_SellHoldYield);
	m_Sell1Column2.FieldsList.Add(bkind, m_SellHoldNetYield);
	m_Sell1Column3.FieldsList.Add(bkind, m_SellHoldRelYield);
	m_Sell1Column4.FieldsList.Add(bkind, m_HoldGrossPariSell1);
	m_Sell1Column5.FieldsList.Add(bkind, m_PlusYieldSell1);
		
	//*==============*ROW 6= 
	m_Sell2Rate.FieldsList.Add(bkind, m_SellRate2);
	m_Sell2PChange.FieldsList.Add(bkind, m_SellChg2);
	m_Sell2Quantity.FieldsList.Add(bkind, m_SellQ2);
	
	m_Sell2Column1.FieldsList.Add(bkind, m_SellHoldYield2);
	m_Sell2Column2.FieldsList.Add(bkind, m_SellHoldNetYield2);
	m_Sell2Column3.FieldsList.Add(bkind, m_SellHoldRelYield2);
	m_Sell2Column4.FieldsList.Add(bkind, m_HoldGrossPariSell2);
	m_Sell2Column5.FieldsList.Add(bkind, m_PlusYieldSell2);
		
	//*==============*ROW 7= 
	m_Sell3Rate.FieldsList.Add(bkind, m_SellRate3);
	m_Sell3PChange.FieldsList.Add(bkind, m_SellChg3);
	m_Sell3Quantity.FieldsList.Add(bkind, m_SellQ3);
	
	m_Sell3Column1.FieldsList.Add(bkind, m_SellHoldYield3);
	m_Sell3Column2.FieldsList.Add(bkind, m_SellHoldNetYield3);
	m_Sell3Column3.FieldsList.Add(bkind, m_SellHoldRelYield3);
	m_Sell3Column4.FieldsList.Add(bkind, m_HoldGrossPariSell3);
	m_Sell3Column5.FieldsList.Add(bkind, m_PlusYieldSell3);
		
	//*==============*ROW 8= LabelSesitivity
	m_TextRate.TextList.Add(bkind, "שער");
	m_TextPChange.TextList.Add(bkind, "שינוי %");
	m_TextQuantity.TextList.Add(bkind, "עודף");
	m_TextColumn1.TextList.Add(bkind, "ברוטו");
	m_TextColumn2.TextList.Add(bkind, "נטו");
	m_TextColumn3.TextList.Add(bkind, "יחסית");
	m_TextColumn4.TextList.Add(bkind, "פרי");
	m_TextColumn5.TextList.Add(bkind, "פלוס");
	
	// For Glboa the coupon and inflation boxes get different captions. SetFirstValues likewise
	// fills the inflation box from a separate item's last price for this kind.
	if (bkind == BondItemKind.Glboa)
	{
		m_TextCoupon.TextList.Add(bkind, "ליבור");
		m_TextInf.TextList.Add(bkind, "שער דולר");
	}
	else
	{
		m_TextCoupon.TextList.Add(bkind, "שוטפת");
	    m_TextInf.TextList.Add(bkind, "אינפלציה");
	}
}

/// <summary>
/// Maps the Makam layout, where the columns show effective, deposit, net and relative yield and the
/// net receipt instead of the bond yield set.
/// </summary>
private void InitMakamBondKind(BondItemKind bkind)
{
	//*==============*ROW 1= 
	m_TradeRate.FieldsList.Add(bkind, m_LastTrade);
	m_TradePChange.FieldsList.Add(bkind, m_LastChp);
	m_TradeExcess.FieldsList.Add(bkind, m_Excess);
		
	m_TradeColumn1.FieldsList.Add(bkind, m_EffectiveYield);
	m_TradeColumn2.FieldsList.Add(bkind, m_PahakYield);
	m_TradeColumn3.FieldsList.Add(bkind, m_HoldNetYield);
	m_TradeColumn4.FieldsList.Add(bkind, m_HoldGrossYieldRel);
	m_TradeColumn5.FieldsList.Add(bkind, m_Receipt);
		
	//*==============*ROW 2= 
	m_Buy1Rate.FieldsList.Add(bkind, m_BuyRate);
	m_Buy1PChange.FieldsList.Add(bkind, m_BuyChg);
	m_Buy1Quantity.FieldsList.Add(bkind, m_BuyQ);
	
	m_Buy1Column1.FieldsList.Add(bkind, m_EffectiveYieldBuy1);
	m_Buy1Column2.FieldsList.Add(bkind, m_PahakYieldBuy1);
	m_Buy1Column3.FieldsList.Add(bkind, m_BuyHoldNetYield);
	m_Buy1Column4.FieldsList.Add(bkind, m_BuyHoldRelYield);
	m_Buy1Column5.FieldsList.Add(bkind, m_ReceiptBuy1);
		
	//*==============*ROW 3= 
	m_Buy2Rate.FieldsList.Add(bkind, m_BuyRate2);
	m_Buy2PChange.FieldsList.Add(bkind, m_BuyChg2);
	m_Buy2Quantity.FieldsList.Add(bkind, m_BuyQ2);
	
	m_Buy2Column1.FieldsList.Add(bkind, m_EffectiveYieldBuy2);
	m_Buy2Column2.FieldsList.Add(bkind, m_PahakYieldBuy2);
	m_Buy2Column3.FieldsList.Add(bkind, m_BuyHoldNetYield2);
	m_Buy2Column4.FieldsList.Add(bkind, m_BuyHoldRelYield2);
	m_Buy2Column5.FieldsList.Add(bkind, m_ReceiptBuy2);
		
	//*==============*ROW 4= 
	m_Buy3Rate.FieldsList.Add(bkind, m_BuyRate3);
	m_Buy3PChange.FieldsList.Add(bkind, m_BuyChg3);
	m_Buy3Quantity.FieldsList.Add(bkind, m_BuyQ3);
	
	m_Buy3Column1.FieldsList.Add(bkind, m_EffectiveYieldBuy3);
	m_Buy3Column2.FieldsList.Add(bkind, m_PahakYieldBuy3);
	m_Buy3Column3.FieldsList.Add(bkind, m_BuyHoldNetYield3);
	m_Buy3Column4.FieldsList.Add(bkind, m_BuyHoldRelYield3);
	m_Buy3Column5.FieldsList.Add(bkind, m_ReceiptBuy3);
		
	//*==============*ROW 5= 
	m_Sell1Rate.FieldsList.Add(bkind, m_SellRate);
	m_Sell1PChange.FieldsList.Add(bkind, m_SellChg);
	m_Sell1Quantity.FieldsList.Add(bkind, m_SellQ);
	
	m_Sell1Column1.FieldsList.Add(bkind, m_EffectiveYieldSell1);
	m_Sell1Column2.FieldsList.Add(bkind, m_PahakYieldSell1);
	m_Sell1Column3.FieldsList.Add(bkind, m_SellHoldNetYield);
	m_Sell1Column4.FieldsList.Add(bkind, m_SellHoldRelYield);
	m_Sell1Column5.FieldsList.Add(bkind, m_ReceiptSell1);
		
	//*==============*ROW 6= 
	m_Sell2Rate.FieldsList.Add(bkind, m_SellRate2);
	m_Sell2PChange.FieldsList.Add(bkind, m_SellChg2);
	m_Sell2Quantity.FieldsList.Add(bkind, m_SellQ2);
	
	m_Sell2Column1.FieldsList.Add(bkind, m_EffectiveYieldSell2);
	m_Sell2Column2.FieldsList.Add(bkind, m_PahakYieldSell2);
	m_Sell2Column3.FieldsList.Add(bkind, m_SellHoldNetYield2);
	m_Sell2Column4.FieldsList.Add(bkind, m_SellHoldRelYield2);
	m_Sell2Column5.FieldsList.Add(bkind, m_ReceiptSell2);
		
	//*==============*ROW 7= 
	m_Sell3Rate.FieldsList.Add(bkind, m_SellRate3);
	m_Sell3PChange.FieldsList.Add(bkind, m_SellChg3);
	m_Sell3Quantity.FieldsList.Add(bkind, m_SellQ3);
	
	m_Sell3Column1.FieldsList.Add(bkind, m_EffectiveYieldSell3);
	m_Sell3Column2.FieldsList.Add(bkind, m_PahakYieldSell3);
	m_Sell3Column3.FieldsList.Add(bkind, m_SellHoldNetYield3);
	m_Sell3Column4.FieldsList.Add(bkind, m_SellHoldRelYield3);
	m_Sell3Column5.FieldsList.Add(bkind, m_ReceiptSell3);
		
	//*==============*ROW 8= LabelSesitivity
	m_TextRate.TextList.Add(bkind, "שער");
	m_TextPChange.TextList.Add(bkind, "שינוי %");
	m_TextQuantity.TextList.Add(bkind, "עודף");
	m_TextColumn1.TextList.Add(bkind, "אפקטי");
	m_TextColumn2.TextList.Add(bkind, "נומינל");
	m_TextColumn3.TextList.Add(bkind, "נטו");
	m_TextColumn4.TextList.Add(bkind, "יחסי");
	m_TextColumn5.TextList.Add(bkind, "תקבול");
	m_TextCoupon.TextList.Add(bkind, "קופון");
	m_TextInf.TextList.Add(bkind, "אינפלציה");
}

/*Cluster change*/
bool IsFieldsValid()
{	
	// Setup is considered complete only if the cluster exists, the gross-yield field has a
	// formatter and more than two columns were added. Fewer columns means most symbols failed to
	// resolve.
	return Cluster != null && m_HoldGrossYield != null 
		&& m_HoldGrossYield.Formatter != null 
		&& Cluster.Columns.Count > 2;
}

/// <summary>
/// Fetches every descriptor and adds it to the cluster as a column. It returns whether the result
/// passes IsFieldsValid.
/// </summary>
bool InitFieldsList(bool force = false)
{
	// Without force, a valid set from any instance is reused, because the descriptors are static.
	if (!force && IsFieldsValid()) return true;
	
	// Columns are cleared first so that a forced reload replaces the old set instead of adding the
	// same fields a second time.
	Cluster.Columns.Clear();
		
	InitField(ref m_StockType, "sec_type_code");
	InitField(ref m_LastTrade, "Last");
	InitField(ref m_LastChp, "PercentChange");
	InitField(ref m_Excess, "quantity_difference");
	InitField(ref m_BaseRate, "Base");
	InitField(ref m_LastKnownTrade, "last_known");
	
	InitField(ref m_HoldGrossYield, "yield_bruto");
	InitField(ref m_HoldNetYield, "yield_neto");
	InitField(ref m_HoldGrossYieldRel, "yield_rel");
	InitField(ref m_BuyGrossYield, "yield_bruto_buy");
	InitField(ref m_SellGrossYield, "yield_bruto_sell");
	
	InitField(ref m_BuyRate, "Bid");
	InitField(ref m_BuyRate2, "Bid2");
	InitField(ref m_BuyRate3, "Bid3");
	InitField(ref m_SellRate, "Ask");
	InitField(ref m_SellRate2, "Ask2");
	InitField(ref m_SellRate3, "Ask3");
	InitField(ref m_BuyQ, "BidQ");
	InitField(ref m_BuyQ2, "BidQ2");
	InitField(ref m_BuyQ3, "BidQ3");
	InitField(ref m_SellQ, "AskQ");
	InitField(ref m_SellQ2, "AskQ2");
	InitField(ref m_SellQ3, "AskQ3");
	
	InitField(ref m_BuyChg, "bid_pcg");
	InitField(ref m_BuyChg2, "bid2_pcg");
	InitField(ref m_BuyChg3, "bid3_pcg");
	InitField(ref m_SellChg, "ask_pcg");
	InitField(ref m_SellChg2, "ask2_pcg");
	InitField(ref m_SellChg3, "ask3_pcg");
	
	InitField(ref m_BuyHoldYield, "yield_bruto_bid");
	InitField(ref m_BuyHoldYield2, "yield_bruto_bid2");
	InitField(ref m_BuyHoldYield3, "yield_bruto_bid3");
	InitField(ref m_SellHoldYield, "yield_bruto_ask");
	InitField(ref m_SellHoldYield2, "yield_bruto_ask2");
	InitField(ref m_SellHoldYield3, "yield_bruto_ask3");
	
	InitField(ref m_BuyHoldNetYield, "yield_neto_bid");
	InitField(ref m_BuyHoldNetYield2, "yield_neto_bid2");
	InitField(ref m_BuyHoldNetYield3, "yield_neto_bid3");
	InitField(ref m_SellHoldNetYield, "yield_neto_ask");
	InitField(ref m_SellHoldNetYield2, "yield_neto_ask2");
	InitField(ref m_SellHoldNetYield3, "yield_neto_ask3");
	
	InitField(ref m_BuyHoldRelYield, "yield_rel_bid");
	InitField(ref m_BuyHoldRelYield2, "yield_rel_bid2");
	InitField(ref m_BuyHoldRelYield3, "yield_rel_bid3");
	InitField(ref m_SellHoldRelYield, "yield_rel_ask");
	InitField(ref m_SellHoldRelYield2, "yield_rel_ask2");
	InitField(ref m_SellHoldRelYield3, "yield_rel_ask3");
	
	InitField(ref m_BuyGrossYieldBuy1, "yield_bruto_Bid_buy");
	InitField(ref m_BuyGrossYieldBuy2, "yield_bruto_Bid2_buy");
	InitField(ref m_BuyGrossYieldBuy3, "yield_bruto_Bid3_buy");
	InitField(ref m_BuyGrossYieldSell1, "yield_bruto_ask_buy");
	InitField(ref m_BuyGrossYieldSell2, "yield_bruto_ask2_buy");
	InitField(ref m_BuyGrossYieldSell3, "yield_bruto_ask3_buy");
	
	InitField(ref m_SellGrossYieldBuy1, "yield_bruto_Bid_sell");
	InitField(ref m_SellGrossYieldBuy2, "yield_bruto_Bid2_sell");
	InitField(ref m_SellGrossYieldBuy3, "yield_bruto_Bid3_sell");
	InitField(ref m_SellGrossYieldSell1, "yield_bruto_ask_sell");
	InitField(ref m_SellGrossYieldSell2, "yield_bruto_ask2_sell");
	InitField(ref m_SellGrossYieldSell3, "yield_bruto_ask3_sell");
	
	InitField(ref m_HoldGrossPari, "pari_yield_bruto");
	InitField(ref m_HoldGrossPariBuy1, "pari_yield_bruto_bid");
	InitField(ref m_HoldGrossPariBuy2, "pari_yield_bruto_bid2");
	InitField(ref m_HoldGrossPariBuy3, "pari_yield_bruto_bid3");
	InitField(ref m_HoldGrossPariSell1, "pari_yield_bruto_ask");
	InitField(ref m_HoldGrossPariSell2, "pari_yield_bruto_ask2");
	InitField(ref m_HoldGrossPariSell3, "pari_yield_bruto_ask3");
	
	InitField(ref m_PlusYield, "yield_plus");
	InitField(ref m_PlusYieldBuy1, "yield_plus_bid");
	InitField(ref m_PlusYieldBuy2, "yield_plus_bid2");
	InitField(ref m_PlusYieldBuy3, "yield_plus_bid3");
	InitField(ref m_PlusYieldSell1, "yield_plus_ask");
	InitField(ref m_PlusYieldSell2, "yield_plus_ask2");
	InitField(ref m_PlusYieldSell3, "yield_plus_ask3");
	
	InitField(ref m_FluentYield, "yield_fluent");
	InitField(ref m_CouponPerYear, "coupon_annual");
	InitField(ref m_SynBrutoField, "syn_bruto", "0.0000000000%");
	InitField(ref m_SynDiffField, "syn_diff");
	InitField(ref m_RateDate, "last_rate_date");
	InitField(ref m_NextMonthInflation, "next_month_inflation");
	InitField(ref m_IsVariableField, "is_variable_coupon");
	InitField(ref m_HoldGrossDuration, "duration_bruto");
	InitField(ref m_BranchName, "sector");
	
	InitField(ref m_EffectiveYield, "yield_effective");
	InitField(ref m_EffectiveYieldBuy1, "yield_effective_bid");
	InitField(ref m_EffectiveYieldBuy2, "yield_effective_bid2");
	InitField(ref m_EffectiveYieldBuy3, "yield_effective_bid3");
	InitField(ref m_EffectiveYieldSell1, "yield_effective_ask");
	InitField(ref m_EffectiveYieldSell2, "yield_effective_ask2");
	InitField(ref m_EffectiveYieldSell3, "yield_effective_ask3");
	
	InitField(ref m_PahakYield, "yield_deposit");
	InitField(ref m_PahakYieldBuy1, "yield_deposit_bid");
	InitField(ref m_PahakYieldBuy2, "yield_deposit_bid2");
	InitField(ref m_PahakYieldBuy3, "yield_deposit_bid3");
	InitField(ref m_PahakYieldSell1, "yield_deposit_ask");
	InitField(ref m_PahakYieldSell2, "yield_deposit_ask2");
	InitField(ref m_PahakYieldSell3, "yield_deposit_ask3");
	
	InitField(ref m_Receipt, "bond_flow_neto");
	InitField(ref m_ReceiptBuy1, "ReceiptBid1");
	InitField(ref m_ReceiptBuy2, "ReceiptBid2");
	InitField(ref m_ReceiptBuy3, "ReceiptBid3");
	InitField(ref m_ReceiptSell1, "ReceiptAsk1");
	InitField(ref m_ReceiptSell2, "ReceiptAsk2");
	InitField(ref m_ReceiptSell3, "ReceiptAsk3");
	
	return IsFieldsValid();
}

/// <summary>
/// Resolves one field symbol, gives it a fixed column width and an optional display format, and
/// adds it to the cluster so the cluster delivers its updates.
/// </summary>
void InitField(ref FieldInfo field, string symbol, string fmt = null)
{
	field = CoreClient.GetFieldInfo(symbol, string.Empty);
	
	// A null result or an empty FullSymbol means the core does not know the symbol. The descriptor
	// is still stored, but it is not added as a column.
	if(field != null && field.FullSymbol != "")
	{
		field.Width = 20;
		if (fmt != null)
		{
			// Only syn_bruto passes a format, a ten-decimal percent pattern, so its cluster text
			// keeps enough precision to be parsed back in UpdateSynValuesFromCluster.
			field.Formatter = new Formatter(fmt);
		}
		
		Cluster.AddField(field);
	}
}

/// <summary>
/// Only raises a flag under the lock. The actual item switch happens later in UpdateClusterView, on
/// activation or on the next cluster update.
/// </summary>
public override void OnClusterItemsChanged()
{
	base.OnClusterItemsChanged();
	
	using (TimedLock.Lock(this))
	{
		m_ClusterChanged = true;
	}
}

/// <summary>
/// This flag is volatile because the cluster callback sets it and the GUI thread reads it.
/// </summary>
volatile bool m_ClusterChanged;

/// <summary>
/// Applies a pending item change. It resolves the new main item, reclassifies the bond, refills the
/// inputs, and requests a new cluster id when the item really changed.
/// </summary>
void UpdateClusterView()
{
	using (TimedLock.Lock(this))
	{
		if (!ActiveStatus) return;
		if (!m_ClusterChanged) return;
		
		bool changed = UpdateMainItem();
		// The flag stays set while no main item could be resolved, so the next cluster update or
		// activation tries again.
		m_ClusterChanged = m_MainItem == null;
		
		InitRtLabels();		
		UpdateItemValues();
		
		// A new cluster id is requested only when UpdateMainItem reports a different item than
		// before.
		if (changed)
		{
			Cluster.GetNewClusterId(true);
		}
	}
}

/// <summary>
/// Receives live cell updates. It moves them onto the GUI thread and applies them to the spread box
/// and to every real-time label that shows the same field.
/// </summary>
public override void OnClusterUpdate(ClusterUpdates updates)
{
	XMziBar bar = MziGui.Application.AceBar;
	// When called off the GUI thread, the method reposts itself to the application bar's thread
	// and returns, so the label updates below always run on the UI thread.
	if (bar != null && bar.InvokeRequired)
	{
		bar.BeginInvoke((Action)delegate {
			OnClusterUpdate(updates);
		});
		return;
	}
	
	base.OnClusterUpdate(updates);
	
	// An update that arrives after the row panel has been disposed is ignored.
	if (tableLayoutPanel1 == null || tableLayoutPanel1.IsDisposed) return;
	
	if (updates.RowsCount == 0 || updates.Cells.Count == 0)
	{
		return;
	}

	// Pending item switches are handled before the cells are applied, so the cells are matched
	// against the current main item.
	UpdateClusterView();
	if (!Visible || !ActiveStatus || m_MainItem == null) return;
	
	// The same lock the timer and item changes use keeps label updates from interleaving with a
	// refill of the inputs.
	using (TimedLock.Lock(this))
	{
		UpdateSynValuesFromCluster(updates);
		UpdateLTRLabelValue(tableLayoutPanel1, updates);
		UpdateLTRLabelValue(tableLayoutPanel2, updates);
		UpdateLTRLabelValue(tableLayoutPanel3, updates);
	}
}

/// <summary>
/// This empty override replaces the base double-click handling, so double-clicking the control does
/// nothing.
/// </summary>
protected override void HandleDoubleClick(object sender, EventArgs e)
{
}

/// <summary>
/// Pushes each updated cell into every label of the panel whose field has the same full symbol. The
/// work grows with cells times labels, and one cell can update several labels that share a field.
/// </summary>
void UpdateLTRLabelValue(LTPanel ltpanel, ClusterUpdates updates)
{
	if (ltpanel == null || ltpanel.LTControls.Count == 0) return;
		
	var cs2 = updates.Cells.Where(x => x.Item != null && x.Field != null);
	foreach (var c0 in cs2)
	{
		// Header and footer rows in the update carry no bond values and are skipped.
		if (c0.Item is ItemHeader || c0.Item is ItemFooter) continue;
		
		foreach (ILTControl lt in ltpanel.LTControls)
		{
			LTRTLabel rtl = lt as LTRTLabel;
			
			// Cells are matched by field symbol only. Which item a label accepts is left to
			// UpdateAndHighlight, using the Item that SetLTControlsItem assigned.
			if (rtl != null && rtl.Field != null 
				&& rtl.Field.FullSymbol == c0.Field.FullSymbol)
			{
				rtl.UpdateAndHighlight(this, c0);
				LTControl.UpdateParent(lt);
			}
		}
	}
}

/// <summary>
/// Runs the per-label drawing refresh over the trade, buy and sell panels.
/// </summary>
void UpdateDrawingParams()
{
	UpdateDrawingParams(tableLayoutPanel1);
	UpdateDrawingParams(tableLayoutPanel2);
	UpdateDrawingParams(tableLayoutPanel3);
}

/// <summary>
/// Only sensitivity labels are refreshed, and a parent update is sent only for those that report
/// they need a repaint, which keeps timer ticks cheap.
/// </summary>
void UpdateDrawingParams(LTPanel ltpanel)
{
	foreach (ILTControl lt in ltpanel.LTControls)
	{
		RTLabeltSensitivity rt = lt as RTLabeltSensitivity;
		if (rt != null)
		{
			rt.UpdateDrawingParams(this);
			
			if (rt.NeedRepaint)
			{
				lt.OnLTControlUpdate(rt);
			}
		}
	}
}

/// <summary>
/// Set by UpdateItemValues and read by GetUserParams, Calculate and the yield solver to choose the
/// coupon inputs and column fields.
/// </summary>
BondItemKind m_BondKind = BondItemKind.None;

/// <summary>
/// Switches the form to the current main item. Without one it clears everything. With one it sets
/// the bond kind on all labels and fills the inputs.
/// </summary>
void UpdateItemValues()
{
	if (!ActiveStatus)
	{
		return;
	}
	
	Item item = m_MainItem;
	if (item == null)
	{
		m_BondKind = BondItemKind.None;
		ResetControlValues(this);
		return;
	}
	else
	{
		m_BondKind = GetBondItemKind(item);
		SetControlsBondKind(this, m_BondKind);
		
		using (TimedLock.Lock(this))
		{
			// A false result, for example when there is no price yet, leaves m_IsValuesInitOk
			// false, and HandleGuiTimer retries the fill.
			m_IsValuesInitOk = SetFirstValues(m_BondKind);
		}
	}
}

/// <summary>
/// Resolves the cluster's active item to full item info and hands it to every real-time label. It
/// returns true only for a non-null item that differs from the previous one.
/// </summary>
bool UpdateMainItem()
{
	Item old = m_MainItem;
	// m_MainItem is cleared before the lookup, so an empty cluster or a failed lookup leaves no
	// item selected.
	m_MainItem = null;
	
	if(Cluster == null || Cluster.Elements.Count == 0)
	{
		return false;
	}
	Item activeItem = GetActiveItem();
	if (activeItem != null)
	{
		m_MainItem = CoreClient.GetItemInfo(activeItem.Symbol, string.Empty);
	}
	// The labels receive the result even when it is null, which detaches them from the previous
	// bond.
	SetLTControlsItem(this, m_MainItem);
	
	if(m_MainItem == null)
		return false;
	// The comparison uses Equals on the item info, so getting back an equal item for the same bond
	// does not count as a change.
	return !m_MainItem.Equals(old);
}

/// <summary>
/// Searches the WinForms tree for LT panels and gives each one the item.
/// </summary>
void SetLTControlsItem(Control root, ItemInfo item)
{
	foreach(Control c in root.Controls)
	{
		if (c is ILTControl)
		{
			SetLTControlsItem((ILTControl)c, item);
		}
		else
		{
			SetLTControlsItem(c, item);
		}
	}
}

/// <summary>
/// Sets the item on every real-time label in an LT tree, recursing into nested LT panels.
/// </summary>
void SetLTControlsItem(ILTControl root, ItemInfo item)
{
	foreach(ILTControl lt in root.LTControls)
	{
		if (lt is LTPanel)
		{
			SetLTControlsItem(lt, item);
		}
		else
		{
			LTRTLabel rt = lt as LTRTLabel;
			if (rt != null)
			{
				rt.Item = item;
			}
		}
	}
}

/// <summary>
/// Reads one field of an item as a number and formats it with that field's formatter. A null item
/// or field gives an empty string.
/// </summary>
string GetFormattedFieldValue(Item item, FieldInfo field)
{
	if (item == null || field == null) return "";
	return GetFormattedValue(field, GetRtDoubleField(item, field));
}

string GetFormattedValue(FieldInfo field, object val)
{
	// A field the core has no value for (NaN: e.g. a fixed-rate bond's next month inflation) leaves its box empty.
	if(val == null || val is double && double.IsNaN((double)val)) return string.Empty;
	if(field == null) return val.ToString();
	return GetFormattedValue(field.Formatter, val);
}

/// <summary>
/// With no formatter the value is shown with at most two decimals, so 3.14159 becomes "3.14" and 2
/// stays "2".
/// </summary>
string GetFormattedValue(Formatter formatter, object val)
{
	if(formatter == null)
	{
		// The composite format applies to the boxed value, so a non-numeric object is shown by its
		// own ToString.
		return string.Format("{0:0.##}", val);
	}
	
	return formatter.ToString(val, typeof(double), 20);
}

/// <summary>
/// Removes every '%' before parsing with the current culture, so "4.25%" parses to 4.25.
/// Percent-formatted texts therefore read back as percentage points, while formatters are given
/// fractions.
/// </summary>
bool StringToDouble(string s, out double d)
{
	s = s.Replace("%", "");
	return double.TryParse(s, out d);
}

/// <summary>
/// These are the live values captured when the inputs were filled. Yield and synthetic yield are
/// kept in percentage points, for example 4.25 for a field value of 0.0425, while the price is kept
/// as quoted.
/// </summary>
double m_FirstYield = 0.0;
double m_FirstRate = 0.0;
double m_FirstDur = 0.0;
DateTime m_FirstRateDate = DateTime.MinValue;
double m_FirstCoupon = 0.0;
double m_SynBruto = 0.0;
bool m_IsValuesInitOk = false;
/// <summary>
/// While true, the yield and price handlers ignore changes and Calculate returns at once. This is
/// what stops text assigned by code from starting another round of calculation.
/// </summary>
bool m_IsOnInternalCalculation = false;

/// <summary>
/// Snapshots the bond's live values into every input, then runs one calculation. It returns false
/// without filling the boxes when no price can be read.
/// </summary>
bool SetFirstValues(BondItemKind bkind)
{
	Item item = m_MainItem;
	if (item == null) return false;
	
	// The flag is raised while the boxes are filled, so the yield and price handlers ignore these
	// assignments.
	m_IsOnInternalCalculation = true;
	
	m_FirstRate = GetRtDoubleField(item, m_LastTrade);
	// A missing price or a zero last trade falls back to the last known price. Only a NaN after
	// the fallback aborts the fill.
	if (Double.IsNaN(m_FirstRate) || m_FirstRate == 0)
	{
		m_FirstRate = GetRtDoubleField(item, m_LastKnownTrade);
	}
	if (Double.IsNaN(m_FirstRate)) return false;
	
	// The field value is a fraction, so it is converted to percentage points. It is divided by 100
	// again wherever it goes back through a formatter.
	m_FirstYield = GetRtDoubleField(item, m_HoldGrossYield) * 100.0;
	
	m_FirstDur = GetRtDoubleField(item, m_HoldGrossDuration);
		
	m_FirstRateDate = GetRtDateTimeField(item, m_RateDate);
	// When the core has no rate date, the value date starts at today. It is also the lower bound
	// that the date handler enforces.
	if (m_FirstRateDate == DateTime.MinValue)
	{
		m_FirstRateDate = DateTime.Today;
	}
	
	m_RateInput.Text = GetFormattedValue(m_LastTrade, m_FirstRate);
	m_YieldInput.Text = GetFormattedValue(m_HoldGrossYield, m_FirstYield / 100.0);
	m_ChgStepInput.Text = "0.01";
		
	// Variable-coupon kinds start the coupon box from the current fluent yield. All other kinds
	// start it from the annual coupon.
	if (bkind == BondItemKind.Gilon || bkind == BondItemKind.Kfir 
		|| bkind == BondItemKind.Glboa)
	{
		m_FirstCoupon = GetRtDoubleField(item, m_FluentYield);
		m_CouponInput.Text = GetFormattedValue(m_FluentYield, m_FirstCoupon);
	}
	else
	{
		m_FirstCoupon = GetRtDoubleField(item, m_CouponPerYear);
		m_CouponInput.Text = GetFormattedValue(m_CouponPerYear, m_FirstCoupon);
	}
	
	// For Glboa the inflation box is filled with the last price of a separate item fetched by its
	// code. If that item is missing, the box shows "0.0".
	if (bkind == BondItemKind.Glboa)
	{
		Item ilboritem = CoreClient.GetItem("70030994");
		m_InfInput.Text = "0.0";
		if (ilboritem != null)
		{
			m_InfInput.Text = GetFormattedFieldValue(ilboritem, m_LastTrade);
		}
	}
	else
	{
		m_InfInput.Text = GetFormattedFieldValue(item, m_NextMonthInflation);
	}
	
	// The spread is derived from the snapshot yield, so it has to come after m_FirstYield is set.
	UpdateFirstSynDiffValues(item);
	
	m_DaysInput.Text = "0";
	m_RateDateInput.Text = m_FirstRateDate.ToShortDateString();
	
	m_IsOnInternalCalculation = false;
	
	// The flag is cleared just before this call, otherwise Calculate would return without
	// producing the result row.
	Calculate();
	
	return true;
}

/// <summary>
/// Reads the synthetic gross yield in percentage points and shows the snapshot yield's spread over
/// it. For yield 4.25 and synthetic 3.90, the formatter receives 0.0035.
/// </summary>
void UpdateFirstSynDiffValues(Item item)
{
	if (item == null) return;
	
	string errsyn = null;
	m_SynBruto = GetRtDoubleField(item, m_SynBrutoField, out errsyn) * 100.0;
	// An "!error" value from the core empties the spread box. A value that is simply missing gives
	// NaN, and the NaN difference also formats as an empty string.
	if (errsyn != null)
	{
		m_SynDiffInput.Text = string.Empty;
		return;
	}
	
	// A NaN m_SynBruto makes the difference NaN, which GetFormattedValue turns into an empty box.
	m_SynDiffInput.Text = GetFormattedValue(m_SynDiffField, (m_FirstYield - m_SynBruto)/ 100.0);
}

/// <summary>
/// Refreshes the spread from a live syn_bruto cell for the main item. It takes the first matching
/// cell and ignores the rest of the update.
/// </summary>
void UpdateSynValuesFromCluster(ClusterUpdates updates)
{
	if (updates == null || m_MainItem == null) return;
	
	// Cells are matched by the field's short symbol and the item's symbol, not by descriptor
	// identity.
	var synUpdates = updates.Cells.Where(x => x.Item != null 
		&& x.Item.Symbol == m_MainItem.Symbol
		&& x.Field != null && x.Field.Symbol == "syn_bruto");
	List<ClusterCellUpdate> synUpdatesList = new List<ClusterCellUpdate>(synUpdates);
	if(synUpdatesList.Count == 0) return;
	
	ClusterCellUpdate cell = synUpdatesList[0];
	double syn = 0;
	if(cell.Value == null || !StringToDouble(cell.Value, out syn)) return;
	
	double yield = 0.0;
	
	// If the price box still shows the snapshot price, the snapshot yield is used. Otherwise the
	// user's typed yield is used, so the spread follows the user's scenario.
	if (GetFormattedValue(m_LastTrade, m_FirstRate) == m_RateInput.Text)
	{
		yield = m_FirstYield;
	}
	else if (!StringToDouble(m_YieldInput.Text, out yield))
	{
		yield = m_FirstYield;
	}
	
	// The new synthetic value is kept as parsed from the cell text, and SynDiffInputValueChanged
	// and Calculate use it to rebuild the yield.
	m_SynBruto = syn;
	m_SynDiffInput.Text = GetFormattedValue(m_SynDiffField, (yield - m_SynBruto) / 100);
}

/// <summary>
/// Adds one day to the days box. Non-numeric text leaves it unchanged, and the box's change handler
/// then moves the value date.
/// </summary>
private void m_DaysUp_Click(object sender, EventArgs e)
{
	int days;
	if(!int.TryParse(m_DaysInput.Text, out days)){
		return;
	}
	m_DaysInput.Text = (days + 1).ToString();
}

private void m_DaysDown_Click(object sender, EventArgs e)
{
	int days;
	if(!int.TryParse(m_DaysInput.Text, out days)){
		return;
	}
	m_DaysInput.Text = (days - 1).ToString();
}

/// <summary>
/// Keeps the value date equal to the snapshot rate date plus the entered number of days. For 3 days
/// the date box shows the snapshot date plus three days.
/// </summary>
private void m_DaysInput_ValueChanged(object sender, EventArgs e)
{
	if(!IsValid()) return;
	
	int value;
	// Negative or non-numeric day counts are reset to 0, so the value date never moves before the
	// snapshot date.
	if(!int.TryParse(m_DaysInput.Text, out value) || value < 0)
	{
		value = 0;
		m_DaysInput.Text = value.ToString();
	}
	m_RateDateInput.Text = m_FirstRateDate.AddDays(value).ToShortDateString();
}

/// <summary>
/// Parses the value date, recomputes the day offset from the snapshot date, and recalculates.
/// </summary>
void m_RateDateInput_ValueChanged(object sender, EventArgs e)
{
	if (!IsValid()) return;
	
	DateTime date;
	if(!DateTime.TryParse(m_RateDateInput.Text, out date))
	{
		date = m_FirstRateDate;
		m_RateDateInput.Text = date.ToShortDateString();
	}
	// An earlier date is treated as the snapshot date, which gives an offset of 0, but the date
	// text itself is left as typed.
	if (date < m_FirstRateDate)
	{
		date = m_FirstRateDate;
	}
	m_DaysInput.Text = ((date - m_FirstRateDate).Days).ToString();
	Calculate();
}
/// <summary>
/// Steps inflation by 0.1. This parse does not strip '%', so text containing a percent sign leaves
/// the box unchanged.
/// </summary>
private void m_InfUp_Click(object sender, EventArgs e)
{
	double val;
	if(!double.TryParse(m_InfInput.Text, out val)){
		return;
	}
	m_InfInput.Text = (val+0.1).ToString();
}

private void m_InfDown_Click(object sender, EventArgs e)
{
	double val;
	if(!double.TryParse(m_InfInput.Text, out val)){
		return;
	}
	m_InfInput.Text = (val-0.1).ToString();
}

/// <summary>
/// Any unparsable inflation is replaced by 0 before recalculating. GetUserParams reads the value
/// again from the box.
/// </summary>
private void m_InfInput_ValueChanged(object sender, EventArgs e)
{
	if(!IsValid()) return;
	double next;
	if(!StringToDouble(m_InfInput.Text, out next))
	{
		next = 0;
		m_InfInput.Text = next.ToString();
	}
	Calculate();
}

/// <summary>
/// Adds 0.01 percentage points to the coupon and writes it back through the annual-coupon formatter
/// as a fraction. For 3.50 the formatter receives 0.0351.
/// </summary>
private void m_CouponUp_Click(object sender, EventArgs e)
{
	double val;
	if(!StringToDouble(m_CouponInput.Text, out val)){
		return;
	}
	// The value parsed from the text is in percentage points, so it is divided by 100 after
	// stepping.
	val = (val + 0.01)/ 100.0;
	m_CouponInput.Text = GetFormattedValue(m_CouponPerYear, val);
}

private void m_CouponDown_Click(object sender, EventArgs e)
{
	double val;
	if(!StringToDouble(m_CouponInput.Text, out val)){
		return;
	}
	val = (val - 0.01)/ 100.0;
	m_CouponInput.Text = GetFormattedValue(m_CouponPerYear, val);
}

/// <summary>
/// Normalises the coupon text and recalculates. Unparsable or negative input falls back to the
/// snapshot coupon.
/// </summary>
private void m_CouponInput_ValueChanged(object sender, EventArgs e)
{
	if(!IsValid()) return;
	
	double coupon = 0.0;
	// m_FirstCoupon is stored as a fraction, so it is scaled to percentage points to match what
	// StringToDouble returns.
	if (!StringToDouble(m_CouponInput.Text, out coupon) || coupon < 0)
	{
		coupon = m_FirstCoupon * 100.0;
	}
	
	m_CouponInput.Text = GetFormattedValue(m_CouponPerYear, coupon / 100.0);
	
	Calculate();
}
/// <summary>
/// Changes the shared step by 0.01. The same step value is used for yield, spread and price.
/// </summary>
private void m_StepUp_Click(object sender, EventArgs e)
{
	double d;
	if(!double.TryParse(m_ChgStepInput.Text, out d)){
		return;
	}
	m_ChgStepInput.Text = (d+0.01).ToString();
}

private void m_StepDown_Click(object sender, EventArgs e)
{
	double d;
	if(!double.TryParse(m_ChgStepInput.Text, out d)){
		return;
	}
	m_ChgStepInput.Text = (d-0.01).ToString();
}

/// <summary>
/// Keeps the step strictly positive. Zero, a negative number or text that is not a number resets it
/// to 0.01.
/// </summary>
private void m_ChgStepInput_ValueChanged(object sender, EventArgs e)
{
	if(!IsValid()) return;
	
	double val = 0.01;
	if (!StringToDouble(m_ChgStepInput.Text, out val) || val <= 0)
	{
		val = 0.01;
		m_ChgStepInput.Text = val.ToString();
	}
}

/// <summary>
/// Returns the current step. Only unparsable text falls back to 0.01 here, because non-positive
/// values are already caught by the step box's handler.
/// </summary>
double GetStepValue()
{
	double val = 0.01;
	
	if (!StringToDouble(m_ChgStepInput.Text, out val))
	{
		val = 0.01;
		m_ChgStepInput.Text = val.ToString();
	}
	
	return val;
}

/// <summary>
/// Adds one step in percentage points to the yield. For 4.25 with step 0.01 the formatter receives
/// 0.0426. The yield handler then solves for the matching price.
/// </summary>
private void m_YieldUp_Click(object sender, EventArgs e)
{
	double step = GetStepValue();
	
	double d;
	if(!StringToDouble(m_YieldInput.Text, out d)){
		return;
	}
	// The parsed yield is in percentage points, and the formatter expects a fraction.
	d = (d + step) / 100.0;
	m_YieldInput.Text = GetFormattedValue(m_HoldGrossYield, d);
}

private void m_YieldDown_Click(object sender, EventArgs e)
{
	double step = GetStepValue();
	
	double d;
	if(!StringToDouble(m_YieldInput.Text, out d)){
		return;
	}
	d = (d - step) / 100.0;
	m_YieldInput.Text = GetFormattedValue(m_HoldGrossYield, d);
}

/// <summary>
/// Only the Enter key commits the spread text. Other keys pass through untouched.
/// </summary>
private void m_SynDiffInput_KeyPress(object sender, KeyPressEventArgs e)
{
	if (e.KeyChar != '\r') return;
	
	SynDiffInputValueChanged();
}

void m_SynDiffInput_LostFocus(object sender, EventArgs e)
{
	SynDiffInputValueChanged();
}

/// <summary>
/// Rebuilds the yield from the synthetic yield plus the entered spread. For synthetic 3.90 and
/// spread 0.35 the yield box receives 0.0425. This assignment then drives the price solve.
/// </summary>
void SynDiffInputValueChanged()
{
	if(Double.IsNaN(m_SynBruto))
	{
		m_SynDiffInput.Text = "";
		return;
	}
	
	double val = 0.0;
	// If the spread text cannot be parsed, it is recomputed from the current yield (or the
	// snapshot yield) minus the synthetic yield, which keeps the two boxes consistent.
	if(!StringToDouble(m_SynDiffInput.Text, out val))
	{
		val = 0;
		if (!StringToDouble(m_YieldInput.Text, out val))
		{
			val = m_FirstYield;
		}
		val = val - m_SynBruto;
	}
	
	val = val / 100.0;
	m_SynDiffInput.Text = GetFormattedValue(m_SynDiffField, val);
	// Both terms are fractions at this point: the synthetic yield divided by 100, plus the spread
	// already divided by 100.
	m_YieldInput.Text = GetFormattedValue(m_HoldGrossYield, (m_SynBruto / 100.0 + val));
}

/// <summary>
/// Steps the spread up by the shared step and moves the yield by the same amount. With no synthetic
/// value, the spread box is emptied instead.
/// </summary>
private void m_SynDiffUp_Click(object sender, EventArgs e)
{
	if(Double.IsNaN(m_SynBruto))
	{
		m_SynDiffInput.Text = "";
		return;
	}
	
	double step = GetStepValue();
	
	double val = 0.0;
	if(!StringToDouble(m_SynDiffInput.Text, out val))
	{
		return;
	}
	
	val = (val + step) / 100.0;
	m_SynDiffInput.Text = GetFormattedValue(m_SynDiffField, val);
	m_YieldInput.Text = GetFormattedValue(m_HoldGrossYield, (m_SynBruto / 100.0 + val));
}

private void m_SynDiffDown_Click(object sender, EventArgs e)
{
	if(Double.IsNaN(m_SynBruto))
	{
		m_SynDiffInput.Text = "";
		return;
	}
	
	double step = GetStepValue();
	
	double val = 0.0;
	if(!StringToDouble(m_SynDiffInput.Text, out val))
	{
		return;
	}
	
	val = (val - step) / 100.0;
	m_SynDiffInput.Text = GetFormattedValue(m_SynDiffField, val);
	m_YieldInput.Text = GetFormattedValue(m_HoldGrossYield, (m_SynBruto / 100.0 + val));
}

/// <summary>
/// Turns a user yield into a price by searching the core's calculation, then writes the price,
/// which starts the normal recalculation.
/// </summary>
void m_YieldInput_ValueChanged(object sender, EventArgs e)
{
	if (!IsValid()) return;
	// Changes made by Calculate or SetFirstValues are ignored here, because otherwise every
	// recalculated yield would start another price search.
	if (m_IsOnInternalCalculation) return;
	
	double holdyield;
	if(!StringToDouble(m_YieldInput.Text, out holdyield))
	{
		holdyield = m_FirstYield;
		m_YieldInput.Text = GetFormattedValue(m_HoldGrossYield, holdyield);
	}
	
	// Makam bonds are solved against effective yield, and all other kinds against gross hold
	// yield.
	double targetRate = GetRateFromHoldGrossYield(holdyield, m_BondKind == BondItemKind.Makam);
	
	// A search that does not converge restores every input from the live snapshot rather than
	// leaving a price and yield that disagree.
	if (double.IsNaN(targetRate))
	{
		m_IsValuesInitOk = SetFirstValues(m_BondKind);
		return;//invalid state
	}
	
	// A zero result, which the solver returns when not ready or when the snapshot price is below
	// 1, is not NaN and is written to the price box like any other price.
	m_RateInput.Text = GetFormattedValue(m_LastTrade, targetRate);
	m_YieldInput.Text = GetFormattedValue(m_HoldGrossYield, holdyield / 100.0);
}

/// <summary>
/// Adds the shared step to the price in price units. This parse does not strip '%'.
/// </summary>
private void m_RateUp_Click(object sender, EventArgs e)
{
	double step = GetStepValue();
	
	double rate;
	if(!double.TryParse(m_RateInput.Text, out rate)){
		return;
	}
	
	m_RateInput.Text = GetFormattedValue(m_LastTrade, rate + step);
}

private void m_RateDown_Click(object sender, EventArgs e)
{
	double step = GetStepValue();
	
	double rate;
	if(!double.TryParse(m_RateInput.Text, out rate)){
		return;
	}
	
	m_RateInput.Text = GetFormattedValue(m_LastTrade, rate - step);
}

/// <summary>
/// Validates the price and recalculates. Prices at or below zero, above twice the snapshot price,
/// or unparsable are replaced by the snapshot price.
/// </summary>
void m_RateInput_ValueChanged(object sender, EventArgs e)
{
	if (!IsValid()) return;
	if (m_IsOnInternalCalculation) return;
	
	double rate = m_FirstRate;
	
	// With a snapshot price of 100, prices in the range (0, 200] are accepted and 250 is reset to
	// 100.
	if(!StringToDouble(m_RateInput.Text, out rate) || rate <= 0 || rate > m_FirstRate * 2)
	{
		rate = m_FirstRate;
		m_RateInput.Text = GetFormattedValue(m_LastTrade, rate);
	}
	
	Calculate();
}

/// <summary>
/// Every input handler and calculation requires a resolved main item.
/// </summary>
bool IsValid()
{
	return m_MainItem != null;
}

bool IsReadyToCalc()
{
	return IsValid();
}

/// <summary>
/// Reads the value date, inflation and coupon from the boxes into m_UserParams. An unparsable date
/// means today, and unparsable inflation means 0.
/// </summary>
void GetUserParams()
{
	if (!IsReadyToCalc()) return;
	
	DateTime calcdate;
	if (!DateTime.TryParse(m_RateDateInput.Text, out calcdate) || calcdate == DateTime.MinValue)
	{
		calcdate = DateTime.Today;
	}
	m_UserParams.CalcDate = calcdate;
	
	double valueval = 0.0;
	if (!StringToDouble(m_InfInput.Text, out valueval)) valueval = 0.0;
	m_UserParams.NextMonthInflation = valueval;
	
	// Variable kinds send the coupon box as the next variable coupon and mark the annual coupon
	// NaN. Fixed kinds do the reverse.
	if (m_BondKind == BondItemKind.Gilon || m_BondKind == BondItemKind.Kfir || m_BondKind == BondItemKind.Glboa)
	{
		m_UserParams.CouponPerYear = Double.NaN;
		if (!StringToDouble(m_CouponInput.Text, out valueval)) valueval = Double.NaN;
		m_UserParams.NextVariableCoupon = valueval;
	}
	else if (m_BondKind == BondItemKind.Makam)
	{
		// Makam bonds take neither coupon input, so both slots are NaN.
		m_UserParams.CouponPerYear = Double.NaN;
		m_UserParams.NextVariableCoupon = Double.NaN;
	}
	else
	{
		m_UserParams.NextVariableCoupon = Double.NaN;
		if (!StringToDouble(m_CouponInput.Text, out valueval)) valueval = Double.NaN;
		m_UserParams.CouponPerYear = valueval;
	}
}

/// <summary>
/// Asks the core to value one field of the main bond at the given price, using the current user
/// parameters.
/// </summary>
double GetCalcDoubleFieldValue(double rate, FieldInfo field)
{
	// Each failure path returns 0, not NaN, so a failed calculation shows as zero in the result
	// row, and during solving it looks like a zero yield.
	if(IsDisposed || m_MainItem == null || field.Symbol == "")
	{
		return 0.0;
	}
	
	if (m_UserParams.CalcDate == DateTime.MinValue)
	{
		return 0.0;
	}
	
	// Sends the core the user's values as entered. Inflation and coupon go in the units the boxes
	// were parsed in.
	string s = CoreClient.GetBondCalcData(m_MainItem.Symbol, field.Symbol, rate, 
		m_UserParams.CalcDate, m_UserParams.NextMonthInflation, 
		m_UserParams.CouponPerYear, m_UserParams.NextVariableCoupon);
	if (s == null) s = "";
	
	double val;
	// A null or non-numeric reply becomes 0.
	if(!double.TryParse(s, out val))
	{
		val = 0.0;
	}
	return val;
}

/// <summary>
/// Convenience overload for callers that do not need the error text.
/// </summary>
double GetRtDoubleField(Item item, Field field)
{
	string err;
	return GetRtDoubleField(item, field, out err);
}

/// <summary>
/// Converts a live field value to a double. Missing, non-numeric or "!error" values give NaN, and
/// only "!error" sets err.
/// </summary>
double GetRtDoubleField(Item item, Field field, out string err)
{
	err = null;
	var objdata = CoreClient.GetData(item, field, null);
	if(objdata == null) return double.NaN;
	
	if(objdata is double)
	{
		return (double)objdata;
	}
	
	if (objdata is string)
	{
		string serr = objdata.ToString();
		// The core reports a failed computed value with this literal string. Callers use err to
		// tell it apart from a value that is simply missing.
		if (serr == "!error")
		{
			err = serr;
			return double.NaN;
		}
		
		double d;
		if(double.TryParse((string)objdata, out d))
		{
			return d;
		}
	}
	
	return double.NaN;
}

/// <summary>
/// Reads a live date value. DateTime.MinValue means missing or unparsable, and callers test for
/// that sentinel.
/// </summary>
DateTime GetRtDateTimeField(Item item, Field field)
{
	var objdata = CoreClient.GetData(item, field, null);
	if(objdata == null) return DateTime.MinValue;
		
	if(objdata is DateTime)
	{
		return (DateTime)objdata;
	}
	
	DateTime res;
	if(objdata is string && DateTime.TryParse((string)objdata, out res))
	{
		return res;
	}
	
	return DateTime.MinValue;
}

/// <summary>
/// Finds the price whose computed yield is within 0.005 percentage points of the target, by
/// bracketing the price and then bisecting. It returns NaN after 100 halvings without a match.
/// </summary>
double GetRateFromHoldGrossYield(double targetYield, bool isMakam)
{
	if(!IsReadyToCalc()) return 0.0;
	
	double holdyield = m_FirstYield;
	double rate = m_FirstRate;
	double dur = m_FirstDur;
	double eps = 0.005;
	
	// A target within tolerance of the snapshot yield returns the snapshot price without asking
	// the core.
	if (Math.Abs(targetYield - holdyield) <= eps) return rate;
	
	// Prices below 1 are not searched, and 0 is returned.
	if (rate < 1) return 0.0;
	
	double maxrate = 0.0;
	double minrate = 0.0;
	
	// Yield falls as price rises. For a higher target yield the snapshot price is the upper bound
	// and a lower bound is searched for, and for a lower target the reverse.
	if (holdyield < targetYield)
	{
		maxrate = rate;
	}
	else
	{
		maxrate = get_close_max_rate(rate, dur, holdyield, targetYield);
	}
	
	if (holdyield > targetYield)
	{
		minrate = rate;
	}
	else
	{
		minrate = get_close_min_rate(rate, dur, holdyield, targetYield);
	}
	
	// Bisection uses gross hold yield, or effective yield for Makam, looked up again by symbol.
	FieldInfo fi = CoreClient.GetFieldInfo("yield_bruto", String.Empty);
	if (isMakam) fi = CoreClient.GetFieldInfo("yield_effective", String.Empty);
	for (int t=0; t<100; t++)
	{
		double maxholdyield = GetCalcDoubleFieldValue(maxrate, fi);
		double minholdyield = GetCalcDoubleFieldValue(minrate, fi);
		
		// For example, with bounds 95 and 100 the first probe is 97.5. If its yield is above the
		// target, the price is too low and 97.5 becomes the new minimum.
		double newrate = (maxrate + minrate) / 2.0;
		double newyield = GetCalcDoubleFieldValue(newrate, fi) * 100.0;
		if (Math.Abs(targetYield - newyield) <= eps)
		{
			return newrate;
		}
		
		// A yield above the target means the price is too low, so the lower bound moves up.
		if (newyield > targetYield)
		{
			minrate = newrate;
		}
		else
		{
			maxrate = newrate;
		}
	}
	
	// NaN tells the yield handler to restore the snapshot inputs.
	return Double.NaN;
}

/// <summary>
/// Raises the price in duration-scaled steps until the computed gross yield drops below the target.
/// It returns double the starting price after 100 steps without success.
/// </summary>
double get_close_max_rate(double rate, double dur, double @yield, double targetYield)
{
	double newrate = rate;
	double dur2 = dur;
	double newyield = @yield;
	for (int i=0; i<100; i++)
	{
		newrate = yield2rate(newrate, dur2, newyield, targetYield, true);
		newyield = GetCalcDoubleFieldValue(newrate, m_HoldGrossYield) * 100.0;
		if (newyield < targetYield)
		{
			return newrate;
		}
	}
	
	// The fallback upper bound is twice the starting price, which is also the largest price the
	// price box accepts.
	return rate + rate;
}

/// <summary>
/// Estimates a price move from duration times the yield gap. For price 100, duration 5, yield 4.25
/// and target 4.75 the step is 2.5, giving 97.5 when decreasing.
/// </summary>
double yield2rate(double rate, double dur, double @yield, double target_yield, bool inc)
{
	double dy = dur * Math.Abs(@yield-target_yield);
	if (inc)
	{
		return rate + dy;
	}
	else
	{
		return rate - dy;
	}
}

/// <summary>
/// Lowers the price in duration-scaled steps until the computed gross yield rises above the target.
/// It returns 0 after 100 steps without success.
/// </summary>
double get_close_min_rate(double rate, double dur, double @yield, double target_yield)
{
	double newrate = rate;
	double dur2 = dur;
	double newyield = @yield;
	for (int i=0; i<100; i++)
	{
		newrate = yield2rate(newrate, dur2, newyield, target_yield, false);
		newyield = GetCalcDoubleFieldValue(newrate, m_HoldGrossYield) * 100.0;
		if (newyield > target_yield)
		{
			return newrate;
		}
	}
	
	// Zero is the fallback lower bound.
	return 0.0;
}

/// <summary>
/// Accepts either a boolean flag or a numeric value. "1" is true, while "0" and non-numeric text
/// are false.
/// </summary>
bool IsVariableCoupon(Item item)
{
	if (item == null) return false;
	var objdata = CoreClient.GetData(item, m_IsVariableField, null);
	if (objdata != null)
	{
		if (objdata is bool)
		{
			return (bool)objdata;
		}
		else
		{
			// Any non-boolean value is compared through its text form, so a numeric type is read
			// through ToString and parsed.
			string vs = objdata.ToString();
			double v;
			if (!double.TryParse(vs, out v))
				return false;
			else
				return v > 0;
		}
	}
	
	return false;
}

/// <summary>
/// Column 1 is the computed gross yield, or effective yield for Makam. Its result also becomes the
/// yield box text, so yield and price stay linked after every recalculation.
/// </summary>
void CalculateColumn1Value(double rate, bool isvariable, bool ismakam)
{
	FieldInfo fi = m_HoldGrossYield;
	if (ismakam) fi = m_EffectiveYield;
	double val = GetCalcDoubleFieldValue(rate, fi);
	m_Column1Result.Text = GetFormattedValue(fi, val);
	// This assignment is ignored by the yield handler because Calculate holds the internal flag.
	m_YieldInput.Text = m_Column1Result.Text;
}

/// <summary>
/// Column 2 is net yield, or deposit yield for Makam, valued at the user price.
/// </summary>
void CalculateColumn2Value(double rate, bool isvariable, bool ismakam)
{
	FieldInfo fi = m_HoldNetYield;
	if (ismakam) fi = m_PahakYield;
	double val = GetCalcDoubleFieldValue(rate, fi);
	m_Column2Result.Text = GetFormattedValue(fi, val);
}

/// <summary>
/// Column 3 is relative gross yield, or net yield for Makam.
/// </summary>
void CalculateColumn3Value(double rate, bool isvariable, bool ismakam)
{
	FieldInfo fi = m_HoldGrossYieldRel;
	if (ismakam) fi = m_HoldNetYield;
	double val = GetCalcDoubleFieldValue(rate, fi);
	m_Column3Result.Text = GetFormattedValue(fi, val);
}

/// <summary>
/// Column 4 shows pari yield for variable kinds, relative yield for Makam, and gross yield on
/// buying otherwise. The variable check takes priority.
/// </summary>
void CalculateColumn4Value(double rate, bool isvariable, bool ismakam)
{
	FieldInfo fi = m_BuyGrossYield;
	if (isvariable) fi = m_HoldGrossPari;
	else if (ismakam) fi = m_HoldGrossYieldRel;
	double val = GetCalcDoubleFieldValue(rate, fi);
	m_Column4Result.Text = GetFormattedValue(fi, val);
}

/// <summary>
/// Column 5 shows the receipt for Makam, and gross yield on selling for fixed kinds. For variable
/// kinds it shows the entered coupon minus the computed gross yield.
/// </summary>
void CalculateColumn5Value(double rate, bool isvariable, bool ismakam)
{
	FieldInfo fi = m_SellGrossYield;
	double val = 0.0;
	if (ismakam)
	{
		fi = m_Receipt;
		val = GetCalcDoubleFieldValue(rate, fi);
		m_Column5Result.Text = GetFormattedValue(fi, val);
		return;
	}
	
	// The fluent-yield descriptor is used only for its formatter. The value for variable kinds is
	// replaced below.
	if (isvariable) fi = m_FluentYield;
	
	double tyield = GetCalcDoubleFieldValue(rate, m_HoldGrossYield);
	
	val = GetCalcDoubleFieldValue(rate, fi);
	
	// The coupon text is in percentage points. For 3.5 against a computed gross yield of 0.0425
	// the column shows -0.0075.
	if (isvariable)
	{
		if(!StringToDouble(m_CouponInput.Text, out val))
		{
			val = 0;
		}
		val = val / 100.0 - tyield;
	}
	
	m_Column5Result.Text = GetFormattedValue(fi, val);
}

/// <summary>
/// Recomputes the whole result row from the price box and the other inputs, then refreshes the
/// spread from the new yield. Reentrant calls return immediately.
/// </summary>
void Calculate()
{
	// With no main item, the form is cleared instead of calculated.
	if (!IsReadyToCalc())
	{
		if (!IsValid()) ResetControlValues(this);
		return;
	}
	
	try
	{
		// The early return leaves the flag alone, because the outer call that set it clears it
		// when it finishes.
		if (m_IsOnInternalCalculation) return;
		
		m_IsOnInternalCalculation = true;
		
		GetUserParams();
				
		Item item = m_MainItem;
		
		double userrate;
		// An unparsable price ends the calculation early, clearing m_IsOnInternalCalculation
		// first so later calculations and handlers still run.
		if(!double.TryParse(m_RateInput.Text, out userrate)){
			m_IsOnInternalCalculation = false;
			return;
		}
		m_RateResult.Text = GetFormattedValue(m_LastTrade, userrate);
		
		// The percentage change is measured against the base price. For user price 102 and base
		// 100 the formatter receives 0.02. A missing or zero base gives 0.
		double baseRate = GetRtDoubleField(item, m_BaseRate);
		double dif = 0.0;
		if (!Double.IsNaN(baseRate) && baseRate != 0.0)
		{
			dif = (userrate / baseRate - 1.0);
		}
		
		m_PChangeResult.Text = GetFormattedValue(m_LastChp, dif);
		
		bool variable = m_BondKind == BondItemKind.Gilon || m_BondKind == BondItemKind.Kfir 
			|| m_BondKind == BondItemKind.Glboa;
		bool makam = m_BondKind == BondItemKind.Makam;
				
		// The order matters: column 1 rewrites the yield box, and the spread below is computed
		// from that new text.
		CalculateColumn1Value(userrate, variable, makam);
		CalculateColumn2Value(userrate, variable, makam);
		CalculateColumn3Value(userrate, variable, makam);
		CalculateColumn4Value(userrate, variable, makam);
		CalculateColumn5Value(userrate, variable, makam);
				
		double yvalue = 0.0;
		// The spread box is emptied when there is no synthetic yield or the yield text does not
		// parse.
		if (double.IsNaN(m_SynBruto) || !StringToDouble(m_YieldInput.Text, out yvalue))
		{
			m_SynDiffInput.Text = "";
		}
		else
		{
			m_SynDiffInput.Text = GetFormattedValue(m_SynDiffField, (yvalue - m_SynBruto)/ 100.0);
		}
		
		m_IsOnInternalCalculation = false;
	}
	catch
	{
		// Any exception clears the flag, so one bad input cannot block later calculations or the
		// yield and price handlers.
		m_IsOnInternalCalculation = false;
		Logger.WriteVerbose("BondSensitivity.Calculate(): Invalid params");
	}
}
}
}
