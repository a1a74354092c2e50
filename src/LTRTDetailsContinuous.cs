/*
 * A Windows Forms details control, derived from LTRTDetailsBase, holds a large set of panels and
 * labels for one item, and four radio buttons pick which view is shown. The constructor builds the
 * controls through InitializeComponent, resets them with CleanView, and only then attaches the
 * radio-button and drag-and-drop handlers. It hides two of the four buttons, sets the z-order of
 * three panels and detaches the main panel from docking through AnchorToTopRight. The attributes
 * give the control toolbar and registration metadata, placing its toolbar at the right edge.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Infragistics.Win;
using Infragistics.Win.Misc;

using Aoc.Core;

using Solvelin.Ace;
using Solvelin.Ace.Messages;
using Solvelin.Ace.Controls;
using Solvelin.Ace.DragDrop;
using Solvelin.Ace.UI;
using Solvelin.Ace.Infra;

using Easy.Communications.Messages;

namespace Solvelin.Ace.UI
{
    [ToolBarLayoutAttribute("מאפיינים", true, Edge.Right)]
    [MziControlAttribute("פרטים לנייר", "הצגת פרטים לנייר ", "__DetailsIcon.png", MziControlUsage.Both)]
    public partial class LTRTDetailsContinuous : LTRTDetailsBase
    {
        /// <summary>
        /// The constructor brings this panel to the front first, so warrentCalcPanel and
        /// convBondCalcPanel end up above it in the z-order.
        /// </summary>
        private LTPanel viewPanel;
        /// <summary>
        /// The constructor gives each of the four view radio buttons its own CheckedChanged
        /// handler.
        /// </summary>
        private System.Windows.Forms.RadioButton percentRadioButton;
        private System.Windows.Forms.RadioButton recentRadioButton;
        private LTRTLabel volCloseRTLable;
        private LTRTLabel volOpenRTLable;
        private LTRTLabel exMoveRTLable;
        private LTRTLabel minMoveRTLable;
        private LTRTLabel diffQnRTLable;
        private LTRTLabel openMaxRTLable;
        private LTRTLabel openMinRTLable;
        private LTRTLabel stateRTLable;
        private LTRTLabel updateTimeRTLable;
        private LTRTLabel baseRTLable;
        private LTRTLabel phaseRTLable;
        private LTRTLabel rtLabel1;
        private LTLabel label75;
        private LTLabel label77;
        private LTLabel label69;
        private LTLabel label71;
        private LTLabel label73;
        private LTLabel baseLable;
        private LTLabel label65;
        private LTLabel label63;
        private LTLabel label62;
        private LTLabel label60;
        private LTLabel timeLable;
        private LTPanel yieldRedemptionPanel;
        private LTRTLabel redemptionDaysRTLable;
        private LTRTLabel redemptionDate;
        private LTLabel label15;
        private LTLabel label19;
        /// <summary>
        /// The constructor hides this button, so the user cannot select it unless other code shows
        /// it again.
        /// </summary>
        private System.Windows.Forms.RadioButton yieldRadioButton;
        private LTRTLabel exRTLable;
        private LTPanel panelRadioButtons;
        private LTPanel recentDataPanel;
        private LTPanel dealsPanel;
        private LTRTLabel dealsRTLable;
        private LTRTLabel volumeRTLable;
        private LTRTLabel exValRTLable;
        private LTLabel label55;
        private LTLabel label133;
        private LTLabel label53;
        private LTPanel yieldBookPanel;
        private LTLabel label36;
        private LTLabel label37;
        /// <summary>
        /// The book panels below hold three numbered rows per side, each with a price-like label
        /// and a quantity label for buy and for sell.
        /// </summary>
        private LTRTLabel yieldQuantitySell3RTLable;
        private LTRTLabel yieldQuantitySell2RTLable;
        private LTRTLabel yieldQuantitySell1RTLable;
        private LTRTLabel yieldBuy3RTLable;
        private LTRTLabel yieldBuy2RTLable;
        private LTRTLabel yieldBuy1RTLable;
        private LTRTLabel yieldSell3RTLable;
        private LTRTLabel yieldSell2RTLable;
        private LTRTLabel yieldSell1RTLable;
        private LTRTLabel yieldQuantityBuy3RTLable;
        private LTRTLabel yieldQuantityBuy2RTLable;
        private LTRTLabel yieldQuantityBuy1RTLable;
        private LTLabel label38;
        private LTLabel label39;
        private LTLabel label40;
        private LTLabel label41;
        private LTLabel label42;
        private LTPanel percentBookPanel;
        private LTLabel label1;
        private LTLabel label2;
        private LTRTLabel thousandBuy3RTLable;
        private LTRTLabel thousandBuy2RTLable;
        private LTRTLabel thousandBuy1RTLable;
        private LTRTLabel percentBuy3RTLable;
        private LTRTLabel percentBuy2RTLable;
        private LTRTLabel percentBuy1RTLable;
        private LTRTLabel percentSell3RTLable;
        private LTRTLabel percentSell2RTLable;
        private LTRTLabel percentSell1RTLable;
        private LTRTLabel thousandSell3RTLable;
        private LTRTLabel thousandSell2RTLable;
        private LTRTLabel thousandSell1RTLable;
        private LTLabel label12;
        private LTLabel label13;
        private LTLabel label14;
        private LTLabel label16;
        private LTLabel label17;
        /// <summary>
        /// Its border is set twice in the constructor: first None, then FixedSingle at the end, and
        /// the later FixedSingle setting is the one that stays.
        /// </summary>
        private LTPanel recentBookPanel;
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
        private LTLabel label50;
        private LTLabel label49;
        private LTLabel label48;
        private LTLabel quantityBuyLable;
        private LTLabel label46;
        private LTLabel label45;
        private LTLabel quantitySellLable;
        private LTLabel phaseLable;
        private LTPanel borderPanel;
        /// <summary>
        /// Hidden in the constructor, like yieldRadioButton, which leaves only the recent and
        /// percent buttons visible.
        /// </summary>
        private System.Windows.Forms.RadioButton calcRadioButton;
        private LTPanel yieldMkmBookPanel;
        private LTLabel label85;
        private LTLabel label86;
        private LTRTLabel yieldMkmSellQuantity3;
        private LTRTLabel yieldMkmSellQuantity2;
        private LTRTLabel yieldMkmSellQuantity1;
        private LTRTLabel yieldMkmBuy3RTLable;
        private LTRTLabel yieldMkmBuy2RTLable;
        private LTRTLabel yieldMkmBuy1RTLable;
        private LTRTLabel yieldMkmSell3RTLable;
        private LTRTLabel yieldMkmSell2RTLable;
        private LTRTLabel yieldMkmSell1RTLable;
        private LTRTLabel yieldMkmBuyQuantity3RTLable;
        private LTRTLabel yieldMkmBuyQuantity2RTLable;
        private LTRTLabel yieldMkmBuyQuantity1RTLable;
        private LTLabel label87;
        private LTLabel label88;
        private LTLabel label89;
        private LTLabel label90;
        private LTLabel label91;
        /// <summary>
        /// These two calculation panels are brought to the front after viewPanel, with
        /// convBondCalcPanel last, so it sits on top of any sibling they overlap.
        /// </summary>
        private LTPanel warrentCalcPanel;
        private LTPanel convBondCalcPanel;
        private LTPanel groupBox2;
        private LTPanel parmetersGroupBox;
        private LTPanel calcDataGroupBox;
        private LTRTLabel rtLabel94;
        private LTPanel yieldMKMDataPanel;
        private LTRTLabel commissionYieldRTLable;
        private LTRTLabel yieldMkmQuantityRTLable;
        private LTRTLabel yieldMkmTimeRTLable;
        private LTRTLabel yieldMkmLastPercentRTLable;
        private LTRTLabel yieldMKMLastRTLable;
        private LTLabel label24;
        private LTLabel label25;
        private LTRTLabel baseYieldMkmRTLable;
        private LTLabel label23;
        private LTRTLabel finalYieldMkmRTLable;
        private LTLabel label22;
        private LTRTLabel CCDYieldRTLable;
        private LTLabel label21;
        private LTLabel label20;
        private LTRTLabel effectiveYieldRTLable;
        private LTLabel label18;
        private LTPanel yieldBondDataPanel;
        private LTRTLabel durationRTLable;
        private LTRTLabel yieldQuantityRTLable;
        private LTRTLabel yieldTimeRTLable;
        private LTRTLabel yieldLastPercentRTLable;
        private LTRTLabel yieldLastRTLable;
        private LTLabel label26;
        private LTLabel label27;
        private LTRTLabel baseYieldBondRTLable;
        private LTLabel label28;
        private LTRTLabel finalYieldBondRTLable;
        private LTLabel label29;
        private LTRTLabel netYieldRTLable;
        private LTLabel label30;
        private LTLabel label31;
        private LTRTLabel grossYieldRTLable;
        private LTLabel label32;
        private LTPanel recentRedemptionPanel;
        private LTLabel label34;
        private LTRTLabel baseYieldRTLable;
        private LTRTLabel finalYieldRTLable;
        private LTRTLabel redemptionDateRTLable;
        private LTLabel label33;
        private LTLabel label35;
        private LTPanel cBondCalcPanel3;
        private LTPanel cBondCalcPanel2;
        private LTPanel cBondCalcPanel1;
        private LTRTLabel ccLinkTypeRTLabel;
        private LTRTLabel ccConvRatioRTLabel;
        private LTRTLabel ccPrincipalDateRTLabel;
        private LTRTLabel ccExDateRTLabel;
        private LTRTLabel ccMaalotRTLabel;
        private LTRTLabel ccInterestRTLabel;
        private LTRTLabel ccRedemptionDateRTLabel;
        private LTLabel label83;
        private LTLabel label82;
        private LTLabel label81;
        private LTLabel label80;
        private LTLabel label79;
        private LTLabel label78;
        private LTLabel label61;
        private LTLabel label98;
        private LTRTLabel ccGrossYieldRTLabel;
        private LTLabel label100;
        private LTRTLabel ccDurationRTLabel;
        private LTLabel label99;
        private LTRTLabel ccNetYieldRTLabel;
        private LTLabel label101;
        private LTRTLabel ccRedumptionYearsRTLabel;
        private LTLabel label102;
        private LTRTLabel ccStdDevRTLabel;
        private LTLabel label103;
        private LTRTLabel ccPermiumTLabel;
        private LTLabel label104;
        private LTRTLabel ccBaseAsseExValRTLabel;
        private LTLabel label105;
        private LTRTLabel ccBaseAssetSellRTLabel;
        private LTLabel label106;
        private LTRTLabel ccBaseAssetBuyRTLabel;
        private LTLabel label107;
        private LTRTLabel ccBaseAssetChangeRTLabel;
        private LTLabel label108;
        private LTRTLabel ccBaseAssetRateRTLabel;
        private LTLabel label109;
        private LTRTLabel ccBaseAssetNameRTLabel;
        /// <summary>
        /// Kept as a field of type Aoc.Core.ItemType, not a control.
        /// </summary>
        private Aoc.Core.ItemType itemType;
        private LTPanel flowLayoutPanel1;
        /// <summary>
        /// The constructor aligns this label's text to the middle right and anchors the label only
        /// to the left edge.
        /// </summary>
        private LTRTLabel noteRtLabel;
        private System.Windows.Forms.Button noteButton;
        private LTRTLabel quantityRTLable;
        private LTRTLabel timeRTLable;
        private LTRTLabel lastPercentRTLable;
        private LTRTLabel avgPercentRTLable;
        private LTRTLabel avgRTLable;
        private LTRTLabel last1PercentRTLable;
        private LTRTLabel lowPercentRTLable;
        private LTRTLabel lowRTLable;
        private LTRTLabel highPercentRTLable;
        private LTRTLabel highRTLable;
        private LTRTLabel closePercentRTLable;
        private LTRTLabel closeRTLable;
        private LTLabel label3;
        private LTLabel label5;
        private LTLabel label6;
        private LTLabel label7;
        private LTLabel label8;
        private LTLabel label4;
        private LTLabel label9;
        private LTLabel label10;
        private LTLabel label11;
        private LTRTLabel openRTLable;
        private LTRTLabel lastRTLable;
        private LTRTLabel jamboRTLable;
        private LTRTLabel last2PercentRTLable;
        private LTRTLabel last1RTLable;
        private LTRTLabel last2RTLable;
        private LTRTLabel openPercentRTLable;
        private LTLabel label74;
        private LTLabel label76;
        private LTLabel label70;
        private LTLabel label72;
        private LTRTLabel baseAssetRateChangeRTLable;
        private LTRTLabel baseAssetSellRateRTLable;
        private LTRTLabel baseAssetBuyRateRTLable;
        private LTRTLabel baseAssetRateRTLable;
        private LTRTLabel baseAssetReturnRTLable;
        private LTRTLabel baseAssetNameRTLable;
        private LTRTLabel expiredDateRTLable;
        private LTRTLabel standardDeviationRTLable;
        private LTRTLabel interestRTLable;
        private LTLabel label47;
        private LTLabel label51;
        private LTLabel label52;
        private LTRTLabel indexLinkingRTLable;
        private LTLabel label56;
        private LTLabel label54;
        private LTRTLabel ExcercisePriceRTLable;
        private LTRTLabel vegaRTLable;
        private LTRTLabel rouRTLable;
        private LTRTLabel tetaRTLable;
        private LTRTLabel gamaRTLable;
        private LTRTLabel deltaRTLable;
        private LTRTLabel bAndSValueRTLable;
        private LTRTLabel naiveValueRTLable;
        private LTRTLabel premiumRTLable;
        private LTRTLabel balanceYieldRTLable;
        private LTRTLabel omegaRTLable;
        private LTLabel label57;
        private LTLabel label58;
        private LTLabel label59;
        private LTLabel label44;
        private LTLabel label64;
        private LTLabel label66;
        private LTLabel label67;
        private LTLabel omegaLable;
        private LTLabel label68;
        private LTLabel label43;

        /// <summary>
        /// Runs the setup in a fixed order: build the controls, reset them, wire the events, then
        /// adjust visibility, z-order, layout and borders.
        /// </summary>
        public LTRTDetailsContinuous()
        {
            // This call must come first, because the lines below dereference the control fields,
            // and those fields have no initializers, so they stay null until it assigns them.
            InitializeComponent();

            // The radio-button handlers are attached only after this call, so nothing CleanView
            // does to those buttons can raise them.
            CleanView();
            // In WinForms, checking one auto-check radio button unchecks its siblings in the same
            // container, so one user switch raises CheckedChanged on both the old and the new
            // button, and each handler runs.
            recentRadioButton.CheckedChanged += new EventHandler(recentRadioButton_CheckedChanged);
            percentRadioButton.CheckedChanged += new EventHandler(percentRadioButton_CheckedChanged);
            yieldRadioButton.CheckedChanged += new EventHandler(yieldRadioButton_CheckedChanged);
            calcRadioButton.CheckedChanged += new EventHandler(calcRadioButton_CheckedChanged);

            // WinForms raises these four drag events only while AllowDrop is true on the control;
            // DragEnter and DragOver are where a drop effect is normally chosen.
            this.DragDrop += new DragEventHandler(RTDetailsContinuous_DragDrop);
            this.DragEnter += new DragEventHandler(RTDetailsContinuous_DragEnter);
            this.DragLeave += new EventHandler(RTDetailsContinuous_DragLeave);
            this.DragOver += new DragEventHandler(RTDetailsContinuous_DragOver);

            // With these two hidden, only recentRadioButton and percentRadioButton remain visible
            // for choosing a view.
            yieldRadioButton.Visible = false;
            calcRadioButton.Visible = false;

            // This setting is temporary: a later line in this constructor sets the same panel back
            // to FixedSingle.
            recentBookPanel.BorderStyle = BorderStyle.None;

            // Each BringToFront call moves its control to the top of its parent's z-order, so
            // after these three calls convBondCalcPanel is topmost, warrentCalcPanel is next and
            // viewPanel is below both wherever they overlap.
            viewPanel.BringToFront();
            warrentCalcPanel.BringToFront();
            convBondCalcPanel.BringToFront();

            // Runs after InitializeComponent has set the client size, because the panel's size is
            // copied from the current ClientSize.
            this.AnchorToTopRight();

            // These four panels end with a single-line border, and for recentBookPanel this
            // replaces the None set earlier.
            this.recentBookPanel.BorderStyle = BorderStyle.FixedSingle;
            this.yieldBondDataPanel.BorderStyle = BorderStyle.FixedSingle;
            this.yieldMKMDataPanel.BorderStyle = BorderStyle.FixedSingle;
            this.recentRedemptionPanel.BorderStyle = BorderStyle.FixedSingle;
            // Right-aligned text anchored only to the left makes the label keep its distance from
            // the left edge when the form resizes, while its text hugs the label's right side.
            this.noteRtLabel.TextAlign = ContentAlignment.MiddleRight;
            this.noteRtLabel.Anchor = AnchorStyles.Left;
        }

        #region Misc
        /// <summary>
        /// Detaches the LTPanel member from docking and sizes it once to the client area. Anchored
        /// to the top and right edges, it keeps its distance from those edges and moves sideways as
        /// the control resizes, instead of stretching. For example, if the control grows 100 pixels
        /// wider, the panel shifts 100 pixels right and keeps its width. AutoScroll adds scroll
        /// bars when the control shrinks below the panel's extent.
        /// </summary>
        private void AnchorToTopRight()
        {
            // Dock has to be cleared first, because a docked control is laid out by its Dock value
            // and its Anchor and Size settings do not take effect.
            LTPanel.Dock = DockStyle.None;
            // The size is copied only at this moment, and later changes to ClientSize do not
            // resize the panel, because Top and Right anchoring never stretches it.
            LTPanel.Size = this.ClientSize;
            LTPanel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // Makes the control show scroll bars once child controls extend past its client area,
            // for example when the fixed-size panel is wider than a narrowed window.
            AutoScroll = true;
        }
        #endregion

        /// <summary>
        /// A fixed value of 383, held as a compile-time constant whose name ties it to the note's
        /// width.
        /// </summary>
        private const int MaxWidthNote = 383;

        MinimizeClickHandler ej;

    }
}
