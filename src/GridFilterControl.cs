/*
 * A right-to-left tool strip that holds a filter condition: an operator picked from a drop-down
 * and a value typed in a text box. m_Operators maps each menu caption to an operator token, and
 * the Operator property converts between the two, treating any unknown caption as "none". Editing
 * either part raises Changed unless ChangedEventEnabled is false. Picking "none" also empties the
 * value box. Operator icons and menu styling are reapplied whenever the application skin changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Solvelin.Ace.UI.Internal;
using Solvelin.Ace.UI.Internal.Custom;

namespace Solvelin.Ace.UI
{
    /// <summary>
    /// Summary description for GridFilterControl.
    /// </summary>
    public class GridFilterControl : ToolStrip
    {
        /// <summary>
        /// Backing delegate for the Changed event and null while nobody is subscribed.
        /// </summary>
        private EventHandler cp;
        private System.ComponentModel.IContainer components;
        private ToolStripDropDownButton m_OperatorCombo;
        private ToolStripTextBox m_ValueEdit;
        private ToolStripMenuItem GreaterThanToolStripMenuItem;
        private ToolStripMenuItem LessThanToolStripMenuItem;
        private ToolStripMenuItem EqualsToolStripMenuItem;
        private ToolStripMenuItem NotEqualsToolStripMenuItem;
        private ToolStripMenuItem GreaterOrEqualsToolStripMenuItem;
        private ToolStripMenuItem LessThanOrEqualsToolStripMenuItem;
        private ToolStripMenuItem InRangeToolStripMenuItem;
        private ToolStripMenuItem NotInRangeToolStripMenuItem;
        private ToolStripMenuItem matchesToolStripMenuItem;
        private ToolStripMenuItem notMatchesToolStripMenuItem;
        private ToolStripMenuItem containsToolStripMenuItem;
        private ToolStripMenuItem notContainsToolStripMenuItem;
        private ToolStripMenuItem beginsWithToolStripMenuItem;
        private ToolStripMenuItem noneToolStripMenuItem;
        /// <summary>
        /// Keys must equal the menu item captions exactly, because the Operator getter looks up the
        /// drop-down's text here.
        /// </summary>
        private Dictionary<string, string> m_Operators = new Dictionary<string, string>();
        /// <summary>
        /// While false, HandleChanged returns at once, so neither the "none" clearing nor Changed
        /// happens.
        /// </summary>
        private bool m_ChangedEventEnabled = true;

        public GridFilterControl()
        {
            // This call is required by the Windows.Forms Designer.
            this.InitializeComponent();
            // Mono lays the text box out 0 px wide unless its width is also its minimum (the
            // strip's width leaves room for it beside Mono's wider drop-down button).
            m_ValueEdit.TextBox.MinimumSize = new System.Drawing.Size(m_ValueEdit.Width, 0);

            //renderer
            this.Renderer = new MziToolStripRenderer();

            // Dictionary.Add throws on a repeated caption, so every caption in this list must be
            // unique.
            m_Operators.Add("גדול מ", ">");
            m_Operators.Add("קטן מ", "<");
            m_Operators.Add("שווה", "=");
            m_Operators.Add("לא שווה", "<>");
            m_Operators.Add("גדול או שווה", ">=");
            m_Operators.Add("קטן או שווה", "<=");
            m_Operators.Add("בתחום", "in");
            m_Operators.Add("לא בתחום", "notin");
            m_Operators.Add("מתחיל ב", "beginswith");
            m_Operators.Add("מכיל", "contains");
            m_Operators.Add("לא מכיל", "notcontains");
            m_Operators.Add("תואם ל", "like");
            m_Operators.Add("לא תואם ל", "notlike");
            m_Operators.Add("ללא", "none");
            // Runs after the designer code so that images loaded for the current skin replace the
            // designer's.
            this.SetItemsImages();

            // The handlers are attached last, so setting up the texts above raises no Changed
            // event.
            m_OperatorCombo.TextChanged += this.HandleChanged;
            m_ValueEdit.TextChanged += HandleValueTextChanged;
            AceSkinManager.Instance.CurrentSkinChanged += HandleCurrentSkinChanged;
        }

        private void HandleCurrentSkinChanged(object sender, SkinEventArgs e)
        {
            this.SetItemsImages();
        }

        /// <summary>
        /// Reloads an icon for each of the fourteen operator items, restyles the drop-down items
        /// from the current menu draw style, and gives the button its own Bitmap copy of the icon
        /// for the current operator.
        /// </summary>
        private void SetItemsImages()
        {
            GreaterThanToolStripMenuItem.Image = Solvelin.Ace.Util.ImageLoader.Load("Solvelin.Ace.UI.FastGrid.Resources.gt.png;AceControls");
            LessThanToolStripMenuItem.Image = Solvelin.Ace.Util.ImageLoader.Load("Solvelin.Ace.UI.FastGrid.Resources.ls.png;AceControls");
            EqualsToolStripMenuItem.Image = Solvelin.Ace.Util.ImageLoader.Load("Solvelin.Ace.UI.FastGrid.Resources.eq.png;AceControls");
            NotEqualsToolStripMenuItem.Image = Solvelin.Ace.Util.ImageLoader.Load("Solvelin.Ace.UI.FastGrid.Resources.noteq.png;AceControls");
            GreaterOrEqualsToolStripMenuItem.Image = Solvelin.Ace.Util.ImageLoader.Load("Solvelin.Ace.UI.FastGrid.Resources.gte.png;AceControls");
            LessThanOrEqualsToolStripMenuItem.Image = Solvelin.Ace.Util.ImageLoader.Load("Solvelin.Ace.UI.FastGrid.Resources.lse.png;AceControls");
            InRangeToolStripMenuItem.Image = Solvelin.Ace.Util.ImageLoader.Load("Solvelin.Ace.UI.FastGrid.Resources.in.png;AceControls");
            NotInRangeToolStripMenuItem.Image = Solvelin.Ace.Util.ImageLoader.Load("Solvelin.Ace.UI.FastGrid.Resources.notin.png;AceControls");
            noneToolStripMenuItem.Image = Solvelin.Ace.Util.ImageLoader.Load("Solvelin.Ace.UI.FastGrid.Resources.none.png;AceControls");
            matchesToolStripMenuItem.Image = Solvelin.Ace.Util.ImageLoader.Load("Solvelin.Ace.UI.FastGrid.Resources.match.png;AceControls");
            notMatchesToolStripMenuItem.Image = Solvelin.Ace.Util.ImageLoader.Load("Solvelin.Ace.UI.FastGrid.Resources.notmatch.png;AceControls");
            containsToolStripMenuItem.Image = Solvelin.Ace.Util.ImageLoader.Load("Solvelin.Ace.UI.FastGrid.Resources.contain.png;AceControls");
            notContainsToolStripMenuItem.Image = Solvelin.Ace.Util.ImageLoader.Load("Solvelin.Ace.UI.FastGrid.Resources.notcontain.png;AceControls");
            beginsWithToolStripMenuItem.Image = Solvelin.Ace.Util.ImageLoader.Load("Solvelin.Ace.UI.FastGrid.Resources.beginsWith.png;AceControls");

            foreach (ToolStripItem item in m_OperatorCombo.DropDownItems)
            {
                DrawStyle drawStyle = AocMenuManager.Instance.DrawStyle;

                item.BackColor = drawStyle.BackColor;
                item.ForeColor = drawStyle.ForeColor;
                item.Font = drawStyle.Font;

                if (item.Text == m_OperatorCombo.Text)
                {
                    m_OperatorCombo.Image = new System.Drawing.Bitmap(item.Image);
                    break;
                }
            }
        }

        private void HandleValueTextChanged(object sender, EventArgs e)
        {
            this.HandleChanged(sender, EventArgs.Empty);
        }

        #region Properties
        /// <summary>
        /// Add and remove swap the delegate without a lock. Each reads the current list, builds a
        /// combined or reduced one, and retries when CompareExchange finds that another thread
        /// replaced it in the meantime.
        /// </summary>
        public event EventHandler Changed
        {
            add
            {
                System.EventHandler cp3;
                System.EventHandler cp2 = this.cp;
                do
                {
                    cp3 = cp2;
                    System.EventHandler value2 = (System.EventHandler)System.Delegate.Combine(cp3, value);
                    cp2 = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref this.cp, value2, cp3);
                } while (cp2 != cp3);
            }
            remove
            {
                System.EventHandler cp3;
                System.EventHandler cp2 = this.cp;
                do
                {
                    cp3 = cp2;
                    System.EventHandler value2 = (System.EventHandler)System.Delegate.Remove(cp3, value);
                    cp2 = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref this.cp, value2, cp3);
                } while (cp2 != cp3);
            }
        }

        private void HandleChanged(object sender, EventArgs e)
        {
            if (this.m_ChangedEventEnabled == false)
            {
                return;
            }
            // When the operator becomes "none" and the box held text, Clear fires the box's
            // TextChanged. That re-enters this method, so Changed can be raised twice for one
            // operator change.
            if (sender == this.m_OperatorCombo && this.Operator == "none")
            {
                this.m_ValueEdit.Clear();
            }
            if (this.cp != null)
            {
                // Subscribers always get EventArgs.Empty and must read Operator and Value
                // themselves.
                this.cp(sender, EventArgs.Empty);
            }
        }

        public bool ChangedEventEnabled
        {
            set
            {
                this.m_ChangedEventEnabled = value;
            }
            get
            {
                return this.m_ChangedEventEnabled;
            }
        }

        /// <summary>
        /// The setter takes an operator token such as "&gt;=", not a caption. An unknown token
        /// leaves the caption as it was but still re-syncs the icon and tooltip to it.
        /// </summary>
        public string Operator
        {
            set
            {
                string displayValue = value;
                foreach (KeyValuePair<string, string> op in this.m_Operators)
                {
                    if (op.Value == displayValue)
                    {
                        this.m_OperatorCombo.Text = op.Key;
                        break;
                    }
                }
                foreach (ToolStripItem item in this.m_OperatorCombo.DropDownItems)
                {
                    if (item.Text == this.m_OperatorCombo.Text)
                    {
                        this.m_OperatorCombo.Image = new System.Drawing.Bitmap(item.Image);
                        this.m_OperatorCombo.ToolTipText = item.Text;
                        break;
                    }
                }
            }
            get
            {
                string text = this.m_OperatorCombo.Text;
                if (this.m_Operators.ContainsKey(text) == false)
                {
                    // Any unmapped caption, such as the designer's initial text
                    // "toolStripDropDownButton1", reads as "none".
                    return "none";
                }
                return this.m_Operators[text];
            }
        }

        public string Value
        {
            set
            {
                // Null is stored as an empty string, so the getter never returns null for it.
                if (value == null)
                {
                    this.m_ValueEdit.Text = string.Empty;
                    return;
                }
                this.m_ValueEdit.Text = value;
            }
            get
            {
                return this.m_ValueEdit.Text;
            }
        }
        #endregion

        private void m_OperatorCombo_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Image != null)
            {
                m_OperatorCombo.Image = new System.Drawing.Bitmap(e.ClickedItem.Image);
            }
            else
                m_OperatorCombo.Image = null;
            // Setting Text raises the drop-down's TextChanged, which goes through HandleChanged
            // and can raise Changed.
            m_OperatorCombo.ToolTipText = m_OperatorCombo.Text = e.ClickedItem.Text;

            // switch the input language to "en-US" if the operator is "notin" or "in"
            if (this.Operator == "in" || this.Operator == "notin")
            {
                InputLanguage.CurrentInputLanguage = InputLanguage.FromCulture(new CultureInfo("en-US"));
            }
        }

        public void OpenOperatorDropDown()
        {
            this.m_OperatorCombo.ShowDropDown();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // AceSkinManager.Instance keeps its subscribers, so this control must unhook
                // itself to be released.
                AceSkinManager.Instance.CurrentSkinChanged -= this.HandleCurrentSkinChanged;
                //free images taken from the menu items
                if (m_OperatorCombo != null)
                {
                    // The drop-down items' images are cleared here, before the container and base
                    // disposal.
                    foreach (ToolStripItem item in m_OperatorCombo.DropDownItems)
                    {
                        item.Image = null;
                    }
                    m_OperatorCombo.DropDownItemClicked -= this.m_OperatorCombo_DropDownItemClicked;
                }

                Renderer = null;
            }

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridFilterControl));
            this.m_OperatorCombo = new System.Windows.Forms.ToolStripDropDownButton();
            this.GreaterThanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LessThanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EqualsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.NotEqualsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.GreaterOrEqualsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LessThanOrEqualsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.InRangeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.NotInRangeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.matchesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.notMatchesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.containsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.notContainsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.beginsWithToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.noneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_ValueEdit = new System.Windows.Forms.ToolStripTextBox();
            this.SuspendLayout();
            // 
            // m_OperatorCombo
            // 
            this.m_OperatorCombo.AutoSize = false;
            this.m_OperatorCombo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_OperatorCombo.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.noneToolStripMenuItem,
            new StyledToolStripSeparator(),
            this.GreaterThanToolStripMenuItem,
            this.LessThanToolStripMenuItem,
            this.EqualsToolStripMenuItem,
            this.NotEqualsToolStripMenuItem,
            this.GreaterOrEqualsToolStripMenuItem,
            this.LessThanOrEqualsToolStripMenuItem,
            this.InRangeToolStripMenuItem,
            this.NotInRangeToolStripMenuItem,
            new StyledToolStripSeparator(),
            this.matchesToolStripMenuItem,
            this.notMatchesToolStripMenuItem,
            this.containsToolStripMenuItem,
            this.notContainsToolStripMenuItem,
            this.beginsWithToolStripMenuItem});
            this.m_OperatorCombo.Image = ((System.Drawing.Image)(resources.GetObject("m_OperatorCombo.Image")));
            this.m_OperatorCombo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_OperatorCombo.Name = "m_OperatorCombo";
            this.m_OperatorCombo.Size = new System.Drawing.Size(27, 18);
            this.m_OperatorCombo.Text = "toolStripDropDownButton1";
            this.m_OperatorCombo.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.m_OperatorCombo_DropDownItemClicked);
            // 
            // GreaterThanToolStripMenuItem
            // 
            this.GreaterThanToolStripMenuItem.Image = Solvelin.Ace.Util.ImageLoader.Load("Solvelin.Ace.UI.FastGrid.Resources.gt.png;AceControls");
            this.GreaterThanToolStripMenuItem.Name = "GreaterThanToolStripMenuItem";
            this.GreaterThanToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.GreaterThanToolStripMenuItem.Text = "גדול מ";
            // 
            // LessThanToolStripMenuItem
            // 
            this.LessThanToolStripMenuItem.Image = Solvelin.Ace.Util.ImageLoader.Load("Solvelin.Ace.UI.FastGrid.Resources.ls.png;AceControls");
            this.LessThanToolStripMenuItem.Name = "LessThanToolStripMenuItem";
            this.LessThanToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.LessThanToolStripMenuItem.Text = "קטן מ";
            // 
            // EqualsToolStripMenuItem
            // 
            this.EqualsToolStripMenuItem.Image = Solvelin.Ace.Util.ImageLoader.Load("Solvelin.Ace.UI.FastGrid.Resources.eq.png;AceControls");
            this.EqualsToolStripMenuItem.Name = "EqualsToolStripMenuItem";
            this.EqualsToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.EqualsToolStripMenuItem.Text = "שווה";
            // 
            // NotEqualsToolStripMenuItem
            // 
            this.NotEqualsToolStripMenuItem.Image = Solvelin.Ace.Util.ImageLoader.Load("Solvelin.Ace.UI.FastGrid.Resources.noteq.png;AceControls");
            this.NotEqualsToolStripMenuItem.Name = "NotEqualsToolStripMenuItem";
            this.NotEqualsToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.NotEqualsToolStripMenuItem.Text = "לא שווה";
            // 
            // GreaterOrEqualsToolStripMenuItem
            // 
            this.GreaterOrEqualsToolStripMenuItem.Image = Solvelin.Ace.Util.ImageLoader.Load("Solvelin.Ace.UI.FastGrid.Resources.gte.png;AceControls");
            this.GreaterOrEqualsToolStripMenuItem.Name = "GreaterOrEqualsToolStripMenuItem";
            this.GreaterOrEqualsToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.GreaterOrEqualsToolStripMenuItem.Text = "גדול או שווה";
            // 
            // LessThanOrEqualsToolStripMenuItem
            // 
            this.LessThanOrEqualsToolStripMenuItem.Image = Solvelin.Ace.Util.ImageLoader.Load("Solvelin.Ace.UI.FastGrid.Resources.lse.png;AceControls");
            this.LessThanOrEqualsToolStripMenuItem.Name = "LessThanOrEqualsToolStripMenuItem";
            this.LessThanOrEqualsToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.LessThanOrEqualsToolStripMenuItem.Text = "קטן או שווה";
            // 
            // InRangeToolStripMenuItem
            // 
            this.InRangeToolStripMenuItem.Image = Solvelin.Ace.Util.ImageLoader.Load("Solvelin.Ace.UI.FastGrid.Resources.in.png;AceControls");
            this.InRangeToolStripMenuItem.Name = "InRangeToolStripMenuItem";
            this.InRangeToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.InRangeToolStripMenuItem.Text = "בתחום";
            // 
            // NotInRangeToolStripMenuItem
            // 
            this.NotInRangeToolStripMenuItem.Image = Solvelin.Ace.Util.ImageLoader.Load("Solvelin.Ace.UI.FastGrid.Resources.notin.png;AceControls");
            this.NotInRangeToolStripMenuItem.Name = "NotInRangeToolStripMenuItem";
            this.NotInRangeToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.NotInRangeToolStripMenuItem.Text = "לא בתחום";
            // 
            // matchesToolStripMenuItem
            // 
            this.matchesToolStripMenuItem.Name = "matchesToolStripMenuItem";
            this.matchesToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.matchesToolStripMenuItem.Text = "תואם ל";
            // 
            // notMatchesToolStripMenuItem
            // 
            this.notMatchesToolStripMenuItem.Name = "notMatchesToolStripMenuItem";
            this.notMatchesToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.notMatchesToolStripMenuItem.Text = "לא תואם ל";
            // 
            // containsToolStripMenuItem
            // 
            this.containsToolStripMenuItem.Name = "containsToolStripMenuItem";
            this.containsToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.containsToolStripMenuItem.Text = "מכיל";
            // 
            // notContainsToolStripMenuItem
            // 
            this.notContainsToolStripMenuItem.Name = "notContainsToolStripMenuItem";
            this.notContainsToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.notContainsToolStripMenuItem.Text = "לא מכיל";
            // 
            // beginsWithToolStripMenuItem
            // 
            this.beginsWithToolStripMenuItem.Name = "beginsWithToolStripMenuItem";
            this.beginsWithToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.beginsWithToolStripMenuItem.Text = "מתחיל ב";
            this.beginsWithToolStripMenuItem.Image = Solvelin.Ace.Util.ImageLoader.Load("Solvelin.Ace.UI.FastGrid.Resources.beginsWith.png;AceControls");
            // 
            // noneToolStripMenuItem
            // 
            this.noneToolStripMenuItem.Name = "noneToolStripMenuItem";
            this.noneToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.noneToolStripMenuItem.Text = "ללא";
            // 
            // m_ValueEdit
            // 
            this.m_ValueEdit.AutoSize = false;
            this.m_ValueEdit.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_ValueEdit.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_ValueEdit.Name = "m_ValueEdit";
            this.m_ValueEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.m_ValueEdit.Size = new System.Drawing.Size(80, 21);
            // 
            // GridFilterControl
            // 
            this.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ImageScalingSize = new System.Drawing.Size(14, 14);
            this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_OperatorCombo,
            this.m_ValueEdit});
            this.Location = new System.Drawing.Point(0, 0);
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(120, 25);
            this.Name = "GridFilterControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
