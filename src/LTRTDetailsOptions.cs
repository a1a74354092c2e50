/*
 * Builds a details view for derivatives out of many value labels grouped into panels, and sets up
 * how the user switches among those panels. The constructor first creates the child controls. It
 * then attaches CheckedChanged handlers to two radio-button sets: one picks a scenario range
 * (1–12, 13–24, 25–36 or 37–44), the other picks between recent data and calculated data. It also
 * subscribes the control to its own drag events. Finally it checks a default button in each set so
 * the startup state passes through those handlers, stacks three data panels, fixes and anchors the
 * inherited LTPanel, and gives each group panel a single-line border.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Cryptography;
using Solvelin.Ace.UI;

using Aoc.Core.ProductInfo;
using Aoc.UI;
using Aoc.UI.UIElements;
using Aoc.Core;
using Aoc.Core.Data;
using Aoc.Window;
using Mzi.ClientBase.Entities;
using Mzi.Controls;
using Mzi.Core;
using Mzi.Environment;
using Mzi.Events;
using Mzi.ExternalData.StockExchangeData.Calculations;

using AceControls.Services;
using AceObjects.Options;
using AceObjects.Services;
using Solvelin.Ace.UI.Common.Panels;
using Solvelin.Ace.UI.Common;

namespace Solvelin.Ace.UI {
	[MziControl("פרטים לנגזרים", "הצגת פרטים לנייר מסוג נגזרים ", "__DetailsIcon.png", MziControlUsage.Everywhere)]
	public partial class LTRTDetailsOptions : LTRTDetailsBase {
		/// <summary>
		/// Each field the constructor touches must already be assigned by InitializeComponent when
		/// the wiring runs, or the constructor throws a NullReferenceException.
		/// </summary>
		private LTPanel panelRadioButtons;
		private LTPanel borderPanel;
		private System.Windows.Forms.RadioButton calcDataRadioButton;
		private System.Windows.Forms.RadioButton recentRadioButton;
		private Aoc.Core.FieldInfo isCallField;
		private OptionType optionType;
		private LTPanel expiredPanel;
		private LTLabel label1;
		private LTRTLabel expiredDaysRTLable;
		private LTLabel timeLable;
		private LTRTLabel expiredDateRTLable;
		private LTRTLabel updateTimeRTLable;
		private LTLabel label69;
		private LTLabel label75;
		private LTPanel calculatedDataPutCallPanel;
		private LTPanel groupBox2;
		private LTRTLabel volumePutCallRTLable;
		private LTRTLabel dealsPutCallRTLable;
		private LTLabel label5;
		private LTRTLabel returnPutCallRTLable;
		private LTLabel label4;
		private LTLabel label3;
		private LTPanel groupBox1;
		private LTRTLabel sellRateRTLable;
		private LTRTLabel lastRateRTLable;
		private LTLabel label19;
		private LTLabel label18;
		private LTRTLabel baseRateRTLable;
		private LTLabel label17;
		private LTLabel label16;
		private LTRTLabel buyRateRTLable;
		private LTPanel scenarioGroupBox;
		/// <summary>
		/// The last scenario range runs from 37 to 44, so this panel's range has eight value labels
		/// (scenario37RTLable to scenario44RTLable), while each of the other three ranges has
		/// twelve.
		/// </summary>
		private LTPanel scenario37_44TableLayout;
		private LTRTLabel scenario37RTLable;
		private LTRTLabel scenario38RTLable;
		private LTRTLabel scenario39RTLable;
		private LTRTLabel scenario40RTLable;
		private LTLabel label38;
		private LTLabel label39;
		private LTLabel label40;
		private LTLabel label46;
		private LTRTLabel scenario44RTLable;
		private LTRTLabel scenario43RTLable;
		private LTLabel label42;
		private LTLabel label45;
		private LTRTLabel scenario42RTLable;
		private LTLabel label48;
		private LTRTLabel scenario41RTLable;
		private LTLabel label41;
		private LTLabel label47;
		private LTRTLabel marketValueRTLable;
		private LTPanel scenario13_24TableLayout;
		private LTRTLabel scenario18RTLable;
		private LTRTLabel scenario23RTLable;
		private LTRTLabel scenario22RTLable;
		private LTRTLabel scenario21RTLable;
		private LTRTLabel scenario20RTLable;
		private LTRTLabel scenario19RTLable;
		private LTRTLabel scenario13RTLable;
		private LTRTLabel scenario14RTLable;
		private LTRTLabel scenario15RTLable;
		private LTRTLabel scenario16RTLable;
		private LTRTLabel scenario17RTLable;
		private LTLabel label26;
		private LTLabel label27;
		private LTLabel label28;
		private LTLabel label29;
		private LTLabel label30;
		private LTLabel label31;
		private LTLabel label32;
		private LTLabel label33;
		private LTLabel label34;
		private LTLabel label35;
		private LTRTLabel scenario24RTLable;
		private LTLabel label36;
		private LTLabel label37;
		private System.Windows.Forms.RadioButton scenario25_36RadioBtn;
		private System.Windows.Forms.RadioButton scenario37_44RadioBtn;
		private System.Windows.Forms.RadioButton scenario13_24RadioBtn;
		private System.Windows.Forms.RadioButton scenario1_12RadioBtn;
		private LTRTLabel maxCollateralsRTLable;
		private LTLabel label25;
		/// <summary>
		/// Holds the twelve value labels scenario1RTLable to scenario12RTLable;
		/// scenario1_12RadioBtn is the button the constructor checks by default.
		/// </summary>
		private LTPanel scenario1_12TableLayout;
		private LTRTLabel scenario6RTLable;
		private LTRTLabel scenario11RTLable;
		private LTRTLabel scenario10RTLable;
		private LTRTLabel scenario9RTLable;
		private LTRTLabel scenario8RTLable;
		private LTRTLabel scenario7RTLable;
		private LTRTLabel scenario1RTLable;
		private LTRTLabel scenario2RTLable;
		private LTRTLabel scenario3RTLable;
		private LTRTLabel scenario4RTLable;
		private LTRTLabel scenario5RTLable;
		private LTLabel label6;
		private LTLabel label8;
		private LTLabel label9;
		private LTLabel label10;
		private LTLabel label11;
		private LTLabel label12;
		private LTLabel label13;
		private LTLabel label20;
		private LTLabel label21;
		private LTLabel label22;
		private LTRTLabel scenario12RTLable;
		private LTLabel label23;
		private LTLabel label24;
		private LTRTLabel rtLabel18;
		private LTPanel calcDataGroupBox;
		private LTLabel label74;
		private LTRTLabel phaseRTLable;
		private LTLabel label71;
		private LTRTLabel baseRTLable;
		private LTLabel label73;
		private LTLabel baseLable;
		private LTLabel label65;
		private LTLabel label63;
		private LTRTLabel openPositionRTLable;
		private LTLabel label60;
		private LTRTLabel diffPercentBeforeYesterdayRTLable;
		private LTRTLabel minMoveRTLable;
		private LTLabel phaseLable;
		private LTRTLabel exMoveRTLable;
		private LTPanel dealsPanel;
		private LTRTLabel dealsRTLable;
		private LTRTLabel volumeRTLable;
		private LTRTLabel exValRTLable;
		private LTLabel label55;
		private LTLabel label133;
		private LTLabel label53;
		private LTRTLabel stateRTLable;
		private LTPanel recentOptionPanel;
		private LTPanel panel1;
		private LTPanel groupBox4;
		private LTRTLabel rtLabel1;
		private LTRTLabel rtLabel2;
		private LTLabel label76;
		private LTRTLabel rtLabel3;
		private LTLabel label77;
		private LTLabel label78;
		private LTPanel groupBox7;
		private LTPanel tableLayoutPanel4;
		private LTRTLabel rtLabel4;
		private LTRTLabel rtLabel5;
		private LTLabel label79;
		private LTLabel label80;
		private LTRTLabel rtLabel6;
		private LTLabel label81;
		private LTRTLabel rtLabel7;
		private LTRTLabel rtLabel8;
		private LTRTLabel rtLabel9;
		private LTLabel label82;
		private LTLabel label83;
		private LTLabel label84;
		private LTRTLabel rtLabel10;
		private LTPanel groupBox8;
		private LTPanel tableLayoutPanel5;
		private LTRTLabel rtLabel11;
		private LTRTLabel rtLabel12;
		private LTPanel futureCalcDataPanel;
		private LTPanel groupBox3;
		private LTRTLabel fVolumeRTLabel;
		private LTRTLabel fDealsRTLabel;
		private LTLabel label62;
		private LTRTLabel fReturnRTLabel;
		private LTLabel label70;
		private LTLabel label72;
		private LTPanel groupBox5;
		private LTRTLabel rtLabel56;
		private LTPanel groupBox6;
		private LTRTLabel rtLabel67;
		private LTPanel recentBookPanel;
		/// <summary>
		/// Three buy rows and three sell rows, each pairing a rate label with the quantity label of
		/// the same number, for example buyRate1RTLable with buyQuantity1RTLable.
		/// </summary>
		private LTRTLabel buyQuantity3RTLable;
		private LTRTLabel buyQuantity2RTLable;
		private LTRTLabel buyQuantity1RTLable;
		private LTRTLabel buyRate3RTLable;
		private LTRTLabel buyRate2RTLable;
		private LTRTLabel buyRate1RTLable;
		private LTRTLabel sellRate3RTLable;
		private LTRTLabel sellRate2RTLable;
		private LTRTLabel sellRate1RTLable;
		private LTRTLabel sellQuantity3RTLable;
		private LTRTLabel sellQuantity2RTLable;
		private LTRTLabel sellQuantity1RTLable;
		private LTLabel label85;
		private LTLabel label86;
		private LTLabel label87;
		private LTLabel quantityBuyLable;
		private LTLabel label88;
		private LTLabel label89;
		private LTLabel quantitySellLable;
		private LTPanel acePanel1;
		private LTRTLabel quantityRTLable;
		private LTRTLabel lastPercentRTLable;
		private LTLabel label109;
		private LTRTLabel timeRTLable;
		private LTRTLabel avgPercentRTLable;
		private LTRTLabel avgRTLable;
		private LTRTLabel jamboRTLable;
		private LTRTLabel last1PercentRTLable;
		private LTRTLabel lowPercentRTLable;
		private LTRTLabel lowRTLable;
		private LTRTLabel highPercentRTLable;
		private LTRTLabel highRTLable;
		private LTRTLabel openPercentRTLable;
		private LTLabel label90;
		private LTLabel label91;
		private LTLabel label103;
		private LTLabel label104;
		private LTLabel label105;
		private LTLabel label106;
		private LTLabel label108;
		private LTRTLabel openRTLable;
		private LTRTLabel lastRTLable;
		private LTRTLabel last2PercentRTLable;
		private LTRTLabel last1RTLable;
		private LTRTLabel last2RTLable;
		private LTRTLabel vegaRTLable;
		private LTRTLabel omegaRTLable;
		private LTRTLabel deltaRTLable;
		private LTRTLabel bAndSValueRTLable;
		private LTRTLabel tetaRTLable;
		private LTRTLabel gamaRTLable;
		private LTRTLabel diffRateBSRTLable;
		private LTRTLabel standardDevRTLable;
		private LTRTLabel cpRateRTLable;
		private LTRTLabel collateralsRTLable;
		private LTLabel label57;
		private LTLabel label58;
		private LTLabel label59;
		private LTLabel label67;
		private LTLabel omegaLable;
		private LTLabel label66;
		private LTLabel label68;
		private LTLabel label43;
		private LTLabel label64;
		private LTLabel label44;
		private LTPanel scenario25_36TableLayout;
		private LTRTLabel scenario30RTLable;
		private LTRTLabel scenario35RTLable;
		private LTRTLabel scenario34RTLable;
		private LTRTLabel scenario33RTLable;
		private LTRTLabel scenario32RTLable;
		private LTRTLabel scenario31RTLable;
		private LTRTLabel scenario25RTLable;
		private LTRTLabel scenario26RTLable;
		private LTRTLabel scenario27RTLable;
		private LTRTLabel scenario28RTLable;
		private LTLabel label61;
		private LTLabel label92;
		private LTLabel label93;
		private LTLabel label94;
		private LTLabel label95;
		private LTLabel label96;
		private LTLabel label97;
		private LTLabel label98;
		private LTLabel label99;
		private LTLabel label100;
		private LTRTLabel scenario36RTLable;
		private LTLabel label101;
		private LTLabel label102;
		private LTRTLabel scenario29RTLable;
		private LTRTLabel fNeededIncreaseRTLabel;
		private LTRTLabel fCalcRateRTLabel;
		private LTLabel label49;
		private LTLabel label50;
		private LTRTLabel fPrecentageRTLabel;
		private LTLabel label51;
		private LTRTLabel fIntrestRTLabel;
		private LTRTLabel fExpectedIndexRTLabel;
		private LTRTLabel fDiffBSRateRTLabel;
		private LTLabel label52;
		private LTLabel label54;
		private LTLabel label56;
		private LTRTLabel fBaseRateRTLabel;
		private LTRTLabel fLastRateRTLabel;
		private LTRTLabel fLast2RateRTLabel;
		private LTRTLabel fSellRateRTLabel;
		private LTLabel label113;
		private LTLabel label14;
		private LTLabel label7;
		private LTRTLabel fHighRateRTLabel;
		private LTLabel label134;
		private LTRTLabel fLowRateRTLabel;
		private LTRTLabel fOpenRateRTLabel;
		private LTRTLabel fLast1RateRTLabel;
		private LTRTLabel fBuyRateRTLabel;
		private LTLabel label128;
		private LTLabel label127;
		private LTLabel label126;
		private LTLabel label2;
		private LTLabel label15;
		private LTRTLabel rtLabel94;
		private MinimizeClickHandler minimizeClickHandler;

		public LTRTDetailsOptions() : base() {
			// Must run first, because every line after it dereferences child-control fields that
			// only exist once the controls are created.
			InitializeComponent();
			// Handlers are attached before the defaults further down are checked, so setting
			// Checked there raises CheckedChanged and runs these handlers for the startup state.
			this.scenario13_24RadioBtn.CheckedChanged += new System.EventHandler(this.scenario13To24RadioBtn_CheckedChanged);
			this.scenario1_12RadioBtn.CheckedChanged += new System.EventHandler(this.scenario1To12RadioBtn_CheckedChanged);
			this.scenario25_36RadioBtn.CheckedChanged += new System.EventHandler(this.scenario25to36RadioBtn_CheckedChanged);
			this.scenario37_44RadioBtn.CheckedChanged += new System.EventHandler(this.scenario37to44RadioBtn_CheckedChanged);

			// This second radio-button set switches between the recent view and the
			// calculated-data view independently of the scenario range chosen above.
			this.recentRadioButton.CheckedChanged += new System.EventHandler(this.recentRadioButton_CheckedChanged);
			this.calcDataRadioButton.CheckedChanged += new System.EventHandler(this.calcDataRadioButton_CheckedChanged);

			// The control subscribes to its own drag events; WinForms raises DragEnter, DragOver
			// and DragDrop only when AllowDrop is true on this control.
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.LTRTDetailsOptions_DragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.LTRTDetailsOptions_DragEnter);
			this.DragLeave += new System.EventHandler(this.LTRTDetailsOptions_DragLeave);
			this.DragOver += new System.Windows.Forms.DragEventHandler(this.LTRTDetailsOptions_DragOver);

			// Setting Checked only raises CheckedChanged when the value actually changes, so if a
			// button were already checked its handler would not run here and the initial view
			// would depend on whatever state existed before.
			scenario1_12RadioBtn.Checked = true;
			recentRadioButton.Checked = true;
			// Each BringToFront moves its panel to the top of its parent's z-order, so among
			// panels sharing a parent, futureCalcDataPanel, brought forward last, ends up
			// frontmost, above recentOptionPanel, which is above calculatedDataPutCallPanel.
			calculatedDataPutCallPanel.BringToFront();
			recentOptionPanel.BringToFront();
			futureCalcDataPanel.BringToFront();
			// Runs after the panels are stacked and uses ClientSize as it stands at this point in
			// construction, so the size captured reflects the control's size right after
			// InitializeComponent.
			AnchorToTopRight();
			// FixedSingle draws a one-pixel line around each group, which keeps adjacent label
			// groups visually separate; the setting only affects appearance, not layout or event
			// handling.
			recentBookPanel.BorderStyle = BorderStyle.FixedSingle;
			recentOptionPanel.BorderStyle = BorderStyle.FixedSingle;
			scenarioGroupBox.BorderStyle = BorderStyle.FixedSingle;
			groupBox1.BorderStyle = BorderStyle.FixedSingle;
			groupBox2.BorderStyle = BorderStyle.FixedSingle;
			groupBox3.BorderStyle = BorderStyle.FixedSingle;
			groupBox4.BorderStyle = BorderStyle.FixedSingle;
			calcDataGroupBox.BorderStyle = BorderStyle.FixedSingle;
			groupBox5.BorderStyle = BorderStyle.FixedSingle;
			groupBox6.BorderStyle = BorderStyle.FixedSingle;
			groupBox7.BorderStyle = BorderStyle.FixedSingle;
			groupBox8.BorderStyle = BorderStyle.FixedSingle;
			dealsPanel.BorderStyle = BorderStyle.FixedSingle;
			expiredPanel.BorderStyle = BorderStyle.FixedSingle;
			// Fully qualified but it is the same System.Windows.Forms.BorderStyle enum as the
			// lines above.
			panelRadioButtons.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			acePanel1.BorderStyle = BorderStyle.FixedSingle;
		}

		/// <summary>
		/// Fixes the inherited LTPanel at the control's current client size and pins it to the
		/// top-right corner, relying on scrolling instead of stretching when the control is
		/// resized.
		/// </summary>
		private void AnchorToTopRight() {
			// A docked control ignores Anchor and takes its size from the parent's layout, so Dock
			// must be cleared before Size and Anchor below can take effect.
			LTPanel.Dock = DockStyle.None;
			// The size is copied once: if ClientSize is 400 by 600 here, the panel stays 400 by
			// 600, because Top|Right anchoring never stretches it in either direction.
			LTPanel.Size = this.ClientSize;
			// With Top|Right, the panel keeps its distance from the top and right edges; if the
			// control later becomes 100 pixels wider, the panel moves 100 pixels right rather than
			// growing.
			LTPanel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
// Because the panel no longer shrinks with the control, AutoScroll adds scrollbars when the
// control becomes smaller than the panel, for example narrower than the 400 pixels captured above.
this.AutoScroll = true;
		}
	}
}
