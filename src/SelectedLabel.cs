/*
 * A small UserControl used as a chart marker. A mouse press toggles its selected state, which is
 * drawn as four small handles in its corners. When AllowMove is on, dragging moves it inside its
 * parent. Mouse down records where it was grabbed, mouse move relocates it by that offset, and
 * mouse up ends the drag. The handle size is recomputed from the control's size whenever that size
 * changes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Solvelin.Ace.UI
{
    public class SelectedLabel : UserControl
    {
        #region Fields

        private bool m_Selected;
        private Size m_MarkerSize = new Size(6, 6);
        private bool m_AllowMove;
        private Point m_MousePozOnMove = new Point(0, 0);
        private bool m_IsOnMove;

        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Constructor

        public SelectedLabel()
        {
            InitializeComponent();
            SetMarkerSize();
            this.Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Handles are 6 pixels when both sides are at least 15. Otherwise they are 3 pixels when
        /// the shorter side is at least 5, and 1 pixel below that. For example, 20x21 gives 6,
        /// 10x10 gives 3, and 4x20 gives 1.
        /// </summary>
        private void SetMarkerSize()
        {
            int size = 6;
            if (this.Size.Width < 15 || this.Size.Height < 15)
            {
                size = 1;
                int min = Math.Min(this.Size.Width, this.Size.Height);
                if (min >= 5)
                    size = 3;
            }

            m_MarkerSize = new Size(size, size);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Repaints only on a real change, which draws or erases the corner handles.
        /// </summary>
        public bool Selected
        {
            get { return m_Selected; }
            set
            {
                if (m_Selected == value)
                    return;

                m_Selected = value;
                this.Refresh();
            }
        }

        public bool AllowMove
        {
            get { return m_AllowMove; }
            set
            {
                if (m_AllowMove == value)
                    return;

                m_AllowMove = value;
            }
        }

        #endregion

        #region Override Methods

        protected override void OnSizeChanged(EventArgs e)
        {
            SetMarkerSize(); 
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// A drag starts only when AllowMove is set. The grab offset inside the control is saved so
        /// the grabbed point stays under the cursor while moving.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            m_IsOnMove = AllowMove;
            m_MousePozOnMove = new Point(e.X, e.Y);
            Selected = !Selected;
        }

        /// <summary>
        /// The handles are drawn after the base background fill, so they sit on top of the marker's
        /// color. The right and bottom handles are inset by their size plus one, so their outline
        /// stays inside: a width of 10 with 3-pixel handles puts the right ones at x 6.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (!Selected)
                return;

            Point poz = new Point(0, 0);
            this.DrawMarker(poz, e);

            Point poz2 = new Point(this.Width - m_MarkerSize.Width - 1, 0);
            this.DrawMarker(poz2, e);

            Point poz3 = new Point(0, this.Height - m_MarkerSize.Height - 1);
            this.DrawMarker(poz3, e);

            Point poz4 = new Point(this.Width - m_MarkerSize.Width - 1, this.Height - m_MarkerSize.Height - 1);
            this.DrawMarker(poz4, e);
        }

        /// <summary>
        /// Draws a black outline of the handle size, then fills its inside with WhiteSmoke, inset
        /// by one pixel on the top and left.
        /// </summary>
        private void DrawMarker(Point poz, PaintEventArgs e)
        {
            Rectangle r = new Rectangle(poz, m_MarkerSize);
            e.Graphics.DrawRectangle(Pens.Black, r);

            Rectangle r2 = new Rectangle(new Point(poz.X + 1, poz.Y + 1), new Size(m_MarkerSize.Width - 1, m_MarkerSize.Height - 1));
            e.Graphics.FillRectangle(Brushes.WhiteSmoke, r2);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            m_IsOnMove = false;
            m_MousePozOnMove = new Point(0, 0);
        }

        /// <summary>
        /// The pointer is taken through screen coordinates into the parent's client area, and the
        /// grab offset is subtracted. Grabbed at (4, 5) with the pointer at (120, 80) in the
        /// parent, the control moves to (116, 75). Moving also forces the marker to be selected.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if(!m_IsOnMove || Parent == null)
                return;

            Selected = true;
            Point pCur = new Point(e.X, e.Y);
            Point pScreen = PointToScreen(pCur);
            Point pMap = Parent.PointToClient(pScreen);
            this.Location = new Point(pMap.X - m_MousePozOnMove.X, pMap.Y - m_MousePozOnMove.Y);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Sets the defaults of a red 20x21 control. The size change runs OnSizeChanged, which sets
        /// the handle size.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Red;
            this.Name = "SelectedLabel";
            this.Size = new System.Drawing.Size(20, 21);
            this.ResumeLayout(false);
        }

        #endregion

        #endregion
    }
}
