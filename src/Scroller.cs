/*
 * Draws ticker items into an off-screen buffer that is larger than the parent control, then
 * scrolls that buffer so new items come in from one edge. Each rendering-timer tick does one of
 * two things. When idle, it fetches items newer than the last rendered id into a render list and
 * draws them one after another at an advancing starting point. When an item overruns the control's
 * edge, it enters scroll mode and moves the buffer pixels by a speed-dependent step per tick until
 * the overrun is used up. The display list records where each drawn item sits, for hit testing,
 * for redraw after resize or setting changes, and for the backlog estimate that sets the scroll
 * speed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;



using Aoc.Core;
using Aoc.Util;
using Aoc.Windows;

namespace Solvelin.Ace.UI
{
	/// <summary>
	/// Switches between two states held in m_InScroll: rendering new items while it is false, and
	/// shifting already drawn pixels while it is true.
	/// </summary>
	public class Scroller
	{
		/// <summary>
		/// Pixel gap after the From line of a text item, added the same way when measuring and when
		/// drawing.
		/// </summary>
		private const int m_TextInterlineSpacing = 8;
		/// <summary>
		/// Static, so the cap is shared by every Scroller; AddToDisplayList removes the oldest
		/// entry whenever the count goes above it, so the list never holds more than 100 items.
		/// </summary>
		private static int m_MaxDisplayItems = 100;

        /// <summary>
        /// The context allocates the buffer; m_BufferedGraphics stays null until the first
        /// CreateBuffer call, which comes from Redraw.
        /// </summary>
        private BufferedGraphicsContext m_BufferedContext;
        private BufferedGraphics m_BufferedGraphics;

        /// <summary>
        /// m_LastRenderedId is the id from which the next batch is fetched; drawing an item sets it
        /// to that item's Id + 1, and ClearRenderList jumps it to the list's last id.
        /// </summary>
        private TickerList m_TickerList;
        private int m_LastRenderedId;

        /// <summary>
        /// The parent supplies size, colors, draw styles, the field list and the speed and overflow
        /// thresholds read in AdjustScrollSpeed.
        /// </summary>
        private AceTicker m_ParentControl;

        /// <summary>
        /// Origin of the buffer rectangle; SetScrollerDirection makes it negative for the Right
        /// direction so the buffer reaches past the leading edge.
        /// </summary>
        private int m_BufferOffsetX;
        private int m_BufferOffsetY;

        /// <summary>
        /// Stairs indents each successive field line further on a horizontal scroller; Parallel
        /// draws them without indent.
        /// </summary>
        private ScrollerAlignment m_ScrollerAlignment = ScrollerAlignment.Stairs;
        private Color m_BackColor = Color.Black;
        private ScrollerDirection m_ScrollDirection;
        private ScrollerOrientation m_ScrollerOrientation;

        /// <summary>
        /// These caps limit measured item width and height, and are also the extra margin the
        /// buffer has beyond the control's size.
        /// </summary>
        private int m_MaxStringWidth = 200;
        private int m_MaxStringHeight = 300;

        /// <summary>
        /// m_DisplayList holds items already drawn, with locations that move with each scroll step;
        /// m_RenderList holds fetched items still waiting, and most accesses to it are under
        /// lock(this).
        /// </summary>
        private List<TickerItemBase> m_DisplayList;
        private List<TickerItemBase> m_RenderList;

        /// <summary>
        /// m_ScrollPixels is the overrun still to scroll; m_ScrollSpeed is the pixels per tick
        /// chosen by AdjustScrollSpeed; m_StartingPoint is where the next item starts, measured
        /// from the leading edge.
        /// </summary>
        private bool m_InScroll;
        private int m_ScrollSpeed = 1;
        private int m_MaxScrollSpeed = 3;
        private int m_ScrollPixels;
        private Point m_StartingPoint = Point.Empty;
        private Point m_Scrolled = Point.Empty;

        /// <summary>
        /// The buffer is not allocated here; the first Redraw, for example from a parent resize,
        /// creates it.
        /// </summary>
        public Scroller(AceTicker parentControl, TickerList tlist)
		{
            this.m_ParentControl = parentControl;
            m_DisplayList = new List<TickerItemBase>();
			this.m_TickerList = tlist;

		    this.m_BufferedContext = new BufferedGraphicsContext();

            m_ParentControl.SizeChanged += new EventHandler(ParentControl_SizeChanged);
            m_ParentControl.BackColorChanged += new EventHandler(ParentControl_BackColorChanged);
		}

        /// <summary>
        /// Does nothing when the color is unchanged; otherwise it clears the whole buffer to the
        /// new color, and items come back only when they are drawn again.
        /// </summary>
        private void ParentControl_BackColorChanged(object sender, EventArgs e)
        {
            if (object.Equals(this.m_BackColor, m_ParentControl.BackColor))
                return;

            this.m_BackColor = m_ParentControl.BackColor;
            EraseBuffer();
        }

        private void ParentControl_SizeChanged(object sender, EventArgs e)
        {
            OnResize();
        }
            
        /// <summary>
        /// Replaces any existing buffer with one whose rectangle starts at the direction offsets
        /// and is the control size plus the max string margins. For example, a 400x50 control with
        /// the defaults gets a 600x350 buffer at (0,0), or at (-200,0) for a horizontal Right
        /// scroller.
        /// </summary>
        private void CreateBuffer()
        {
            if(this.m_BufferedGraphics != null)
            {
                this.m_BufferedGraphics.Dispose();
                this.m_BufferedGraphics = null;
            }

            this.m_BufferedGraphics = m_BufferedContext.Allocate(m_ParentControl.CreateGraphics(), 
                new Rectangle(this.m_BufferOffsetX, this.m_BufferOffsetY, 
                    m_ParentControl.Width + this.MaxStringWidth,
                    m_ParentControl.Height + this.MaxStringHeight));
        }

        /// <summary>
        /// Setting the same value does nothing; a new value recomputes the buffer offsets before
        /// Redraw, so the new buffer is allocated at the new origin.
        /// </summary>
        internal ScrollerDirection ScrollerDirection
        {
            get
            {
                return this.m_ScrollDirection;
            }
            set
            {
                if(this.m_ScrollDirection == value)
                    return;

                SetScrollerDirection(value);
                Redraw();
            }
        }

        /// <summary>
        /// Left moves content toward the origin (left or up), and Right moves it away. Only the
        /// axis of the orientation gets an offset. With the default 200-pixel width, a horizontal
        /// Right scroller gets an X offset of -200 and a Y offset of 0.
        /// </summary>
        private void SetScrollerDirection(ScrollerDirection v)
        {   
            this.m_ScrollDirection = v;

            if (ScrollerOrientation == ScrollerOrientation.Horizontal)
            {
                this.m_BufferOffsetY = 0;
                if (this.m_ScrollDirection == ScrollerDirection.Left)
                    this.m_BufferOffsetX = 0;
                else
                    this.m_BufferOffsetX = -MaxStringWidth;
            }
            else
            {
                this.m_BufferOffsetX = 0;
                if (this.m_ScrollDirection == ScrollerDirection.Left)
                    this.m_BufferOffsetY = 0;
                else
                    this.m_BufferOffsetY = -MaxStringHeight;
            }
        }

        /// <summary>
        /// Reapplies the current direction so the offsets move to the new axis before the redraw.
        /// </summary>
        internal ScrollerOrientation ScrollerOrientation
        {
            get
            {
                return this.m_ScrollerOrientation;
            }
            set
            {
                if(this.m_ScrollerOrientation == value)
                    return;

                this.m_ScrollerOrientation = value;
                SetScrollerDirection(this.m_ScrollDirection);
                Redraw();
            }
        }

        /// <summary>
        /// Does not redraw; the new alignment affects only items measured and drawn afterwards.
        /// </summary>
        internal ScrollerAlignment ScrollerAlignment
        {
            get
            {
                return this.m_ScrollerAlignment;
            }
            set
            {
                this.m_ScrollerAlignment = value;
            }
        }
            
        internal BufferedGraphics BufferedGraphics
        {
            get{ return m_BufferedGraphics; }
        }

        /// <summary>
        /// Sets the context's maximum buffer to one pixel more than the rectangle CreateBuffer asks
        /// for in each dimension, so that request fits within the maximum, then rebuilds through
        /// Redraw.
        /// </summary>
        private void OnResize()
        {
            m_BufferedContext.MaximumBuffer = new Size(m_ParentControl.Width + this.MaxStringWidth + 1, 
                m_ParentControl.Height + this.MaxStringHeight + 1);
            
            Redraw();
        }

        /// <summary>
        /// Does nothing before the first buffer exists.
        /// </summary>
        internal void EraseBuffer()
        {
            if(this.m_BufferedGraphics == null)
                return;
            
            this.m_BufferedGraphics.Graphics.Clear(this.m_BackColor);
        }

        internal int MaxStringWidth
        {
            get
            {
                return m_MaxStringWidth;
            }
            set
            {
                m_MaxStringWidth = value;
            }
        }

        internal int MaxStringHeight
        {
            get
            {
                return m_MaxStringHeight;
            }
            set
            {
                m_MaxStringHeight = value;
            }
        }

        /// <summary>
        /// Drops the items still waiting and skips ahead to the list's last id, so the next fetch
        /// starts from there; items already on screen stay.
        /// </summary>
        internal void ClearRenderList()
        {
            lock(this)
            {
                m_RenderList = null;
                m_LastRenderedId = m_TickerList.LastItemId;
            }
        }

        /// <summary>
        /// Only forgets the drawn items for hit testing, backlog counting and redraw; their pixels
        /// stay in the buffer.
        /// </summary>
        internal void ClearDisplayList()
        {
            m_DisplayList.Clear();
        }

        /// <summary>
        /// A null ticker list makes each tick a no-op. When not scrolling, it refills the render
        /// list only after the render list is used up, then draws under the same lock; otherwise it
        /// performs one scroll step.
        /// </summary>
        internal void OnRenderingTimer()
        {
            if(m_TickerList == null)
                return;
            if(m_InScroll == false)
            {
                lock(this)
                {
                    if(m_RenderList == null || m_RenderList.Count == 0)
                        m_RenderList = m_TickerList.GetListFrom(m_LastRenderedId);

                    DoRender(m_RenderList);
                }
            }
            else
                DoScroll();
        }

        /// <summary>
        /// Values below 1 are clamped, so setting 0 gives a maximum speed of 1.
        /// </summary>
        internal int MaxScrollSpeed
        {
            get
            {
                return m_MaxScrollSpeed;
            }
            set
            {
                m_MaxScrollSpeed = value;
                if(m_MaxScrollSpeed < 1)
                    m_MaxScrollSpeed = 1;
            }
        }

        /// <summary>
        /// Starts over on a fresh, erased buffer with scrolling cancelled. It keeps only the items
        /// not yet scrolled off, clears the display list, and draws those items again from the
        /// leading edge. Drawing adds them back with new locations. If one of them overruns,
        /// drawing stops there and a scroll starts, and the survivors after it are dropped from the
        /// display list.
        /// </summary>
        internal void Redraw()
        {
            CreateBuffer();
            EraseBuffer();
            m_InScroll = false;

            List<TickerItemBase> displayed = new List<TickerItemBase>(m_DisplayList.Count);
            foreach(TickerItemBase ti in m_DisplayList)
            {
                // Only items that have not yet scrolled off the far side are kept and drawn again
                // from the start: for Left, a top-left corner at a non-negative position; for Right,
                // a top-left corner still before the control's right or bottom edge.
                if (ScrollerDirection == ScrollerDirection.Left
                    ? (ti.Location.X >= 0 && ti.Location.Y >= 0)
                    : (ti.Location.X < m_ParentControl.Width && ti.Location.Y < m_ParentControl.Height))
                    displayed.Add(ti);
            }

            // The re-render starts from the leading edge.
            this.m_StartingPoint.X = 0;
            this.m_StartingPoint.Y = 0;
            m_DisplayList.Clear();
            DoRender(displayed);
        }

        /// <summary>
        /// Sets the flag that the rendering loop and both item renderers check, so no further item
        /// is drawn until DoScroll has used up dx pixels.
        /// </summary>
        private void StartScroll(int dx)
        {
            this.m_ScrollPixels = dx;
            this.m_InScroll = true;
        }

        /// <summary>
        /// Moves every displayed item by the same delta as the pixels, so the locations keep
        /// matching the buffer contents; locations can go negative or past the control.
        /// </summary>
        private void UpdateDisplayList(int x, int y)
        {
            foreach(TickerItemBase ti in m_DisplayList)
            {
                int newx = ti.Location.X + x;
                int newy = ti.Location.Y + y;
                ti.Location = new Point(newx, newy);
            }
        }

        /// <summary>
        /// Returns the region the scroll copies. An empty list gives 0x0, so the blit copies
        /// nothing.
        /// </summary>
        private Size GetDisplayListSize()
        {
            Size s = new Size(0, 0);
            if(m_DisplayList.Count == 0)
                return s;

            int width = 0, height = 0;
            // Vertical: the widest item plus 60 pixels, and the full control height.
            if(ScrollerOrientation == ScrollerOrientation.Vertical)
            {
                foreach(TickerItemBase ti in m_DisplayList)
                {
                    if(ti.Size.Width > width)
                        width = ti.Size.Width;
                }

                s.Width = width + 60;
                s.Height = m_ParentControl.Height;
                return s;
            }

            // Horizontal: the width is the last item's X plus its width, with the control width
            // added for Right. For example, a last item at X 350 and 120 wide gives 470. The
            // height is the last item's Y plus the tallest item plus 10.
            TickerItemBase lastitem = m_DisplayList[m_DisplayList.Count - 1];
            int x = lastitem.Location.X, y = lastitem.Location.Y;
            if(ScrollerDirection == ScrollerDirection.Right)
                x = m_ParentControl.Width + x;
            s.Width = x + lastitem.Size.Width;
            foreach(TickerItemBase ti in m_DisplayList)
            {
                if(ti.Size.Height > height)
                    height = ti.Size.Height;
            }
            s.Height = y + height + 10;
            return s;
        }

        /// <summary>
        /// Checks items in the order they were added, so the earliest matching one wins on overlap;
        /// returns null when no rectangle contains the point.
        /// </summary>
        internal TickerItemBase GetHitItem(Point p)
        {
            foreach(TickerItemBase ti in m_DisplayList)
            {
                Rectangle r = new Rectangle(ti.Location, ti.Size);
                if(r.Contains(p))
                    return ti;
            }
            return null;
        }

        /// <summary>
        /// At zero remaining pixels it leaves scroll mode, so rendering resumes on the following
        /// tick.
        /// </summary>
        private void DoScroll()
        {
            if(m_ScrollPixels <= 0)
            {
                m_ScrollPixels = 0;
                m_InScroll = false;
                return;
            }

            // The speed is re-evaluated on every step, so a growing backlog speeds up a scroll
            // already in progress.
            AdjustScrollSpeed();

            // The step never overshoots the remaining overrun. For example, speed 3 with 2 pixels
            // left moves 2 and leaves 0, and the next tick then ends the scroll.
            int scroll_step = m_ScrollSpeed < m_ScrollPixels ? m_ScrollSpeed : m_ScrollPixels;
            
            m_ScrollPixels -= scroll_step;
            
            // BitBlt works on the buffer's device context with the same DC as source and
            // destination; GDI+ drawing on this Graphics is not possible until ReleaseHdc.
            IntPtr hdc = this.m_BufferedGraphics.Graphics.GetHdc();

            int x = 0, y = 0;

            Size szlist = GetDisplayListSize();

            if(ScrollerOrientation == ScrollerOrientation.Horizontal)
            {
                // Copies the region starting at X=step back to X=0, moving the content left by the
                // step.
                if(ScrollerDirection == ScrollerDirection.Left)
                {
                    Win32.BitBlt(hdc, 
                        0,
                        0,
                        szlist.Width,
                        szlist.Height,
                        hdc,
                        scroll_step,
                        0,
                        Win32.TernaryRasterOperations.SRCCOPY);
                    x -= scroll_step;
                }
                else
                {
                    // Copies the region at X=0 to X=step, moving the content right. The width
                    // Width - m_BufferOffsetX equals the control width plus MaxStringWidth when
                    // the offset is -MaxStringWidth; for example, 400 + 200 = 600.
                    Win32.BitBlt(hdc, 
						scroll_step,
						0,
						m_ParentControl.Width - m_BufferOffsetX,
						szlist.Height,
						hdc,
						0,
						0,
						Win32.TernaryRasterOperations.SRCCOPY);
                    x += scroll_step;
                }
            }
            else
            {
                // Vertical Left copies from Y=step up to Y=0; the copied width reaches from X=0 to
                // the last centred start X plus the display-list width.
                if(ScrollerDirection == ScrollerDirection.Left)
                {
                    Win32.BitBlt(hdc, 
                        0,
                        0,
                        m_StartingPoint.X + szlist.Width,
                        m_ParentControl.Height + this.MaxStringHeight,
                        hdc,
                        0,
                        scroll_step,
                        Win32.TernaryRasterOperations.SRCCOPY);
                    y -= scroll_step;
                }
                else
                {
                    // Vertical Right copies downward, from Y=0 to Y=step.
                    Win32.BitBlt(hdc, 
                        0,
						scroll_step,
						m_StartingPoint.X + szlist.Width,
                        m_ParentControl.Height + this.MaxStringHeight,
						hdc,
						0,
						0,
						Win32.TernaryRasterOperations.SRCCOPY);
                    y += scroll_step;
                }
            }
            
            // The item locations are moved by the same delta as the pixels, so hit testing and the
            // redraw filter follow the picture.
            UpdateDisplayList(x, y);
            
            // Releases the DC before Render, which copies the buffer to the control.
            this.m_BufferedGraphics.Graphics.ReleaseHdc(hdc);
            this.m_BufferedGraphics.Render();
        }

        /// <summary>
        /// A null value becomes an empty string.
        /// </summary>
        private string GetValueString(FieldInfo col, TickerItem t)
        {
            string v = t.Value(col.FullSymbol);
            v = v == null ? string.Empty : v;
            
            return v;
        }

        /// <summary>
        /// The width is the wider of the From and Title measurements, wrapped at m_MaxStringWidth.
        /// The height is From + 8 + Title + 10. A width that reaches the cap is cut to cap - 2, so
        /// 200 becomes 198 with the default.
        /// </summary>
        private SizeF GetMaxTextDisplaySize(Graphics g, TextTickerItem ti)
        {
            float width = 0.0f;
            float height = 0.0f;

            StringFormat f = StringFormat.GenericTypographic;
            f.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;

            SizeF s;
            s = g.MeasureString(ti.From, this.FromTextDrawStyle.Font, m_MaxStringWidth, f);
            if (width < s.Width)
                width = s.Width;
            height = s.Height + m_TextInterlineSpacing;

            s = g.MeasureString(ti.Title, this.TitleTextDrawStyle.Font, m_MaxStringWidth, f);
            if (width < s.Width)
                width = s.Width;
            height += s.Height + 10;

            if(width >= this.m_MaxStringWidth)
                width = this.m_MaxStringWidth - 2;
            return new SizeF(width, height);

        }

        /// <summary>
        /// The height is the name plus 3, then each field that has a draw style adds its line
        /// height plus 3, then 7 more. Empty values are measured as "-". A horizontal scroller
        /// starts with a four-space indent and adds four more per field; a vertical one stays at
        /// two spaces; Parallel measures without indent.
        /// </summary>
        private SizeF GetMaxDisplaySize(Graphics g, TickerItem ti)
        {
            float width = 0.0f;
            float height = 0.0f;

            string indent = "  ";
            if(this.ScrollerOrientation == ScrollerOrientation.Horizontal)
                indent = "    ";

            StringFormat f = StringFormat.GenericTypographic;
            f.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;

            SizeF s = g.MeasureString(ti.Name, this.TitleDrawStyle.Font, m_MaxStringWidth, f);
            if (width < s.Width)
                width = s.Width;
            height = s.Height + 3;

            foreach(FieldInfo col in m_ParentControl.FieldInfoList)
            {
                string val = this.GetValueString(col, ti);
                DrawStyle dr = m_ParentControl.GetDrawStyle("", col, ti.Stance(col.FullSymbol));
                if (dr == null)
                    continue;
                if (this.m_ScrollerAlignment == ScrollerAlignment.Parallel)
                    indent = string.Empty;
                
                if (val == string.Empty)
                    val = "-";
                
                s = g.MeasureString(indent + val, dr.Font, m_MaxStringWidth, f);

                if (width < s.Width)
                    width = s.Width;
                height += s.Height + 3;
                if (this.ScrollerOrientation == ScrollerOrientation.Horizontal)
                    indent = indent +"    ";
            }

            height += 7;
            return new SizeF(width, height);

        }

        /// <summary>
        /// These draw styles are looked up by name from the parent on every access, so style
        /// changes there take effect at the next draw.
        /// </summary>
        public DrawStyle FromTextDrawStyle
        {
            get
            {
                DrawStyle d = this.m_ParentControl.GetDrawStyle("MsgHeader");
                return d;
            }
        }

        public DrawStyle TitleTextDrawStyle
        {
            get
            {
                DrawStyle d = this.m_ParentControl.GetDrawStyle("MsgCaption");
                return d;
            }
        }

        public DrawStyle TitleDrawStyle
        {
            get
            {
                return this.m_ParentControl.GetDrawStyle("ItemName");
            }
        }

        /// <summary>
        /// Anything that is not a TickerItem goes to the text renderer, where the as cast gives
        /// null for other types.
        /// </summary>
        private void DoRender(TickerItemBase ti)
        {
            if(ti is TickerItem)
                DoRenderTickerItem(ti as TickerItem);
            else
                DoRenderTextItem(ti as TextTickerItem);
            return;
        }

        /// <summary>
        /// Draws nothing while scrolling. It adds the item to the display list before drawing, so
        /// the item's Location and Size set below are what hit testing and scrolling see.
        /// </summary>
        private void DoRenderTextItem(TextTickerItem ti)
        {
            if(this.m_InScroll)
                return;

            this.AddToDisplayList(ti);

            Graphics g = this.m_BufferedGraphics.Graphics;

            SizeF maxsize = this.GetMaxTextDisplaySize(g, ti);
            PointF p;

            int length = 0;
            int dx = 0; // length larger than control width

            // Left starts at the starting point; Right mirrors it from the control's right edge.
            // The length is the width plus 50, capped at MaxStringWidth, and dx is how far the
            // item would run past the edge. For example, a width of 400, a start at 300 and text
            // 120 wide give a length of 170 and a dx of 70.
            if(ScrollerOrientation == ScrollerOrientation.Horizontal)
            {
                if(ScrollerDirection == ScrollerDirection.Left)
                    p = new PointF(m_StartingPoint.X, m_StartingPoint.Y);
                else
                    p = new PointF(m_ParentControl.Width - m_StartingPoint.X, m_StartingPoint.Y);

                length = (int)maxsize.Width + 50;
                if(length > m_MaxStringWidth)
                    length = m_MaxStringWidth;
                dx = m_StartingPoint.X + length - m_ParentControl.Width;
            }
            else
            {
                // Vertical: the height is capped and the item is centred across the width, clamped
                // to 0. For Right, p starts from the bottom, and the item's height is subtracted
                // below.
                if(maxsize.Height > m_MaxStringHeight)
                    maxsize.Height = m_MaxStringHeight;
                length = (int)maxsize.Height;
                dx = m_StartingPoint.Y + length - m_ParentControl.Height;
                int x = (m_ParentControl.Width - (int)maxsize.Width) / 2;
                if(x < 0)
                    x = 0;
                m_StartingPoint.X = x;
                if(ScrollerDirection == ScrollerDirection.Left)
                    p = new PointF(m_StartingPoint.X, m_StartingPoint.Y);
                else
                    p = new PointF(m_StartingPoint.X, m_ParentControl.Height - m_StartingPoint.Y);
            }

            StringFormat fst = StringFormat.GenericTypographic;
            fst.LineAlignment = StringAlignment.Near;
            fst.Alignment = StringAlignment.Near;
            // The text box is inset 4 pixels from each side. For Right the sign flips so the inset
            // moves toward the mirrored edge, while Abs keeps the box width at width - 8 either
            // way.
            int i_sgn = 4;
            if(ScrollerOrientation == ScrollerOrientation.Horizontal)
            {
                int sx = m_StartingPoint.X;
                if(ScrollerDirection == ScrollerDirection.Left)
                    fst.FormatFlags &= ~StringFormatFlags.DirectionRightToLeft;
                else
                {
                    fst.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
                    sx = m_ParentControl.Width - (int)(m_StartingPoint.X + maxsize.Width);
                    i_sgn = -4;
                }
                // Paints a full-height stripe over the item's slot first, so pixels left earlier
                // in the buffer do not show behind the text.
                using(Brush b = new SolidBrush(m_BackColor))
                    g.FillRectangle(b, sx, 0, maxsize.Width, m_ParentControl.Height);
            }
            else // Vertical Scroller
            {
                fst.FormatFlags &= ~StringFormatFlags.DirectionRightToLeft;
                if(ScrollerDirection == ScrollerDirection.Right)
                    p.Y -= maxsize.Height;
            }
			

            // Draw From Text
            RectangleF rentry = new RectangleF(p.X + i_sgn, p.Y, 
                maxsize.Width - 2 * System.Math.Abs(i_sgn), FromTextDrawStyle.Font.Height);
            StringFormatFlags oldflags = fst.FormatFlags;
            StringAlignment oldalign = fst.Alignment;
            {
                // The From line aligns Far on Left horizontal and vertical scrollers, and Near on
                // Right horizontal ones, which draw right-to-left.
                if(ScrollerOrientation == ScrollerOrientation.Horizontal)
                {
                    if (ScrollerDirection == ScrollerDirection.Left)
                        fst.Alignment = StringAlignment.Far;
                    else
                        fst.Alignment = StringAlignment.Near;

                }
                else
                {
                    fst.Alignment = StringAlignment.Far;
                }

                p = new PointF(p.X, p.Y);
                AceSkinManager.DrawTextWithStyle(g, ti.From, rentry, this.FromTextDrawStyle, fst);

                // The flags are restored before the Location is computed, so only a horizontal
                // Right scroller, whose format carries RightToLeft, uses the right-edge case.
                fst.FormatFlags = oldflags;
                fst.Alignment = oldalign;

                if((fst.FormatFlags & StringFormatFlags.DirectionRightToLeft) == StringFormatFlags.DirectionRightToLeft)
                {
                    // Here p.X is the item's right edge, so its left edge is p.X minus the width.
                    ti.Location = new Point((int)(p.X - maxsize.Width), (int)p.Y);
                }
                else //no RTOL
                {
                    ti.Location = new Point((int)p.X, (int)p.Y);
                }
                ti.Size = new Size((int)maxsize.Width, (int)maxsize.Height);
                p.Y += this.FromTextDrawStyle.Font.Height + m_TextInterlineSpacing;
                
                // Draw Title Text
                {
                    string val = ti.Title;
                    DrawStyle fh = this.TitleTextDrawStyle;
                    RectangleF r = new RectangleF(p.X + i_sgn, p.Y, 
                        maxsize.Width - 2 * System.Math.Abs(i_sgn), this.TitleTextDrawStyle.Font.Height);
                    AceSkinManager.DrawTextWithStyle(g, val, r, fh, fst);
                    p.Y += fh.Font.Height + 3;
                }
            
                // Later fetches start after this item.
                this.m_LastRenderedId = ti.Id + 1;
                // On an overrun, the scroll of dx pixels brings the item's end exactly to the
                // control's edge. In the example above, its end at 470 moves to 400, so the next
                // item starts at the control width.
                if(dx > 0)
                {
                    StartScroll(dx); // One step only 
                    if(ScrollerOrientation == ScrollerOrientation.Horizontal)
                        m_StartingPoint.X = m_ParentControl.Width;
                    else
                        m_StartingPoint.Y = m_ParentControl.Height;
					
                }
                else
                {
                    // Without an overrun, the next item simply follows this one.
                    if(ScrollerOrientation == ScrollerOrientation.Horizontal)
                        m_StartingPoint.X += length;
                    else
                        m_StartingPoint.Y += length;
                }
			
            }
        }

		/// <summary>
		/// Works the same way as the text renderer, but draws the name followed by one line per
		/// field.
		/// </summary>
		private void DoRenderTickerItem(TickerItem ti)
		{
			if(this.m_InScroll)
				return;

            this.AddToDisplayList(ti);

            #region DoRender
            Graphics g = this.m_BufferedGraphics.Graphics;

            string indent = "  ";
            if(this.ScrollerOrientation == ScrollerOrientation.Horizontal)
                indent = "    ";

            SizeF maxsize = this.GetMaxDisplaySize(g, ti);
            PointF p;
            int length = 0;
            int dx = 0; // length larger than control width

            if(ScrollerOrientation == ScrollerOrientation.Horizontal)
            {
                if(ScrollerDirection == ScrollerDirection.Left)
                    p = new PointF(m_StartingPoint.X, m_StartingPoint.Y);
                else
                    p = new PointF(m_ParentControl.Width - m_StartingPoint.X, m_StartingPoint.Y);
                // Adds 30 pixels of padding to the measured width before the cap, so the length
                // and the overrun dx include the padding.
                maxsize.Width += 30;
                if(maxsize.Width > m_MaxStringWidth)
                    maxsize.Width = m_MaxStringWidth;

                length = (int)maxsize.Width;
                dx = m_StartingPoint.X + length - m_ParentControl.Width;
            }
            else
            {
                if(maxsize.Height > m_MaxStringHeight)
                    maxsize.Height = m_MaxStringHeight;
                length = (int)maxsize.Height;
                dx = m_StartingPoint.Y + length - m_ParentControl.Height;
                int x = (m_ParentControl.Width - (int)maxsize.Width) / 2;
                if(x < 0)
                    x = 0;
                m_StartingPoint.X = x;
                if(ScrollerDirection == ScrollerDirection.Left)
                    p = new PointF(m_StartingPoint.X, m_StartingPoint.Y);
                else
                    p = new PointF(m_StartingPoint.X, m_ParentControl.Height - m_StartingPoint.Y);
            }

            // Direction of rendering each label inside text
            StringFormat fst = StringFormat.GenericTypographic;
            fst.LineAlignment = StringAlignment.Near;
            fst.Alignment = StringAlignment.Near;

            if(ScrollerOrientation == ScrollerOrientation.Horizontal)
            {
                indent = "    ";
                if(ScrollerDirection == ScrollerDirection.Left)
                    fst.FormatFlags &= ~StringFormatFlags.DirectionRightToLeft;
                else
                    fst.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            }
            else // Vertical Scroller
            {
                fst.FormatFlags &= ~StringFormatFlags.DirectionRightToLeft;
                if(ScrollerDirection == ScrollerDirection.Right)
                    p.Y -= maxsize.Height;
            }
			

            // Draw Title Text
            RectangleF r = new RectangleF(p.X, p.Y, maxsize.Width, 
                this.TitleDrawStyle.Font.Height);
            StringFormatFlags oldflags = fst.FormatFlags;
            StringAlignment oldalign = fst.Alignment;
            {

                // The background stripe starts at the starting Y, and for Right at the mirrored
                // left edge.
                if(ScrollerOrientation == ScrollerOrientation.Horizontal)
                {
                    int sx = m_StartingPoint.X;
                    if(ScrollerDirection == ScrollerDirection.Left)
                        fst.Alignment = StringAlignment.Far;
                    else
                    {
                        sx = m_ParentControl.Width - (int)(m_StartingPoint.X + maxsize.Width);
                        fst.Alignment = StringAlignment.Near;
                    }

                    using(Brush b = new SolidBrush(m_BackColor))
                        g.FillRectangle(b, sx, m_StartingPoint.Y, maxsize.Width, m_ParentControl.Height);
                }		
                else
                {
                    fst.Alignment = StringAlignment.Far;
                }

                // Only the name is drawn right-to-left, and without the line limit: a name measured
                // a pixel taller than the box (a quote mark) is still drawn. The flags are restored
                // afterwards, before the location is worked out.
                fst.FormatFlags = (fst.FormatFlags | StringFormatFlags.DirectionRightToLeft) & ~StringFormatFlags.LineLimit;
                p = new PointF(p.X, p.Y);
                AceSkinManager.DrawTextWithStyle(g, ti.Name, r, this.TitleDrawStyle, fst);

                fst.FormatFlags = oldflags;
                fst.Alignment = oldalign;

                // As in the text renderer, only a horizontal Right scroller still carries
                // RightToLeft after the restore, so it takes the right-edge location.
                if((fst.FormatFlags & StringFormatFlags.DirectionRightToLeft) == StringFormatFlags.DirectionRightToLeft)
                {
                    ti.Location = new Point((int)(p.X - maxsize.Width), (int)p.Y);
                }
                else //no RTOL
                {
                    ti.Location = new Point((int)p.X, (int)p.Y);
                }
                ti.Size = new Size((int)maxsize.Width, (int)maxsize.Height);
                p.Y += this.TitleDrawStyle.Font.Height;

                // With a sign of -1, the indent offsets move leftward from the right edge on Right
                // scrollers.
                int sign = 1;
                if((fst.FormatFlags & StringFormatFlags.DirectionRightToLeft) == StringFormatFlags.DirectionRightToLeft)
                    sign = -1;
                float baseX = p.X;
            
                foreach(FieldInfo col in m_ParentControl.FieldInfoList)
                {
                    // The field whose Symbol is "name" is skipped, since the name was already
                    // drawn as the heading.
                    if(! (col.Symbol == "name"))
                    {
                        string val = this.GetValueString(col, ti);
                        // The debug field shows the current time instead of its value.
                        if(col.Symbol == AceTicker.DebugOutSymbol)
                        {
                            val = "O@"+DateTime.Now.ToString("HH:mm:ss");
                        }
                        DrawStyle dr = m_ParentControl.GetDrawStyle("", col, ti.Stance(col.FullSymbol));

                        if(dr != null)
                        {
                            SizeF s = new SizeF(0.0f, 0.0f);
                            // Stairs offsets each line by the measured width of the current
                            // indent. Parallel on a vertical scroller centres each value across
                            // the control, and Parallel on a horizontal one uses no offset.
                            if(m_ScrollerAlignment == ScrollerAlignment.Stairs)
                                s = g.MeasureString(indent, dr.Font);
                            p.X = baseX + sign * s.Width;
                            if(m_ScrollerAlignment == ScrollerAlignment.Parallel
                                && m_ScrollerOrientation == ScrollerOrientation.Vertical)
                            {
                                s = g.MeasureString(val, dr.Font);
                                p.X = (m_ParentControl.Width - s.Width) / 2;
                            }

                            StringFormat nfst = new StringFormat();
                            nfst.FormatFlags = fst.FormatFlags;
                            nfst.Alignment = fst.Alignment;
                            // On horizontal scrollers the fields are drawn without RightToLeft.
                            // Far makes a Right item's text end at p.X, and Near makes a Left
                            // item's text start there.
                            if(ScrollerOrientation == ScrollerOrientation.Horizontal)
                            {
                                if(ScrollerDirection == ScrollerDirection.Right)
                                {
                                    nfst.Alignment = StringAlignment.Far;
                                    nfst.FormatFlags &= ~StringFormatFlags.DirectionRightToLeft;
                                }
                                else
                                {
                                    nfst.Alignment = StringAlignment.Near;
                                    nfst.FormatFlags &= ~StringFormatFlags.DirectionRightToLeft;
                                }
                            }

                            AceSkinManager.DrawTextWithStyle(g, val, p, dr, nfst);
                            p.Y += dr.Font.Height + 3;


                            // Four more spaces per drawn field give the staircase on horizontal
                            // scrollers.
                            if(ScrollerOrientation == ScrollerOrientation.Horizontal)
                                indent = indent + "    ";
                        }
                    }
                }

                p.Y += 7;
            
                // Last Rendered. 	
                this.m_LastRenderedId = ti.Id + 1;
                if(dx > 0)
                {
                    StartScroll(dx); // One step only 
                    if(ScrollerOrientation == ScrollerOrientation.Horizontal)
                        m_StartingPoint.X = m_ParentControl.Width;
                    else
                        m_StartingPoint.Y = m_ParentControl.Height;
					
                }
                else
                {
                    if(ScrollerOrientation == ScrollerOrientation.Horizontal)
                        m_StartingPoint.X += length;
                    else
                        m_StartingPoint.Y += length; ;
                }
			
            }
            #endregion
		}

        /// <summary>
        /// Counts drawn items whose top-left corner has not yet passed the origin;
        /// AdjustScrollSpeed adds this to the backlog.
        /// </summary>
        private int GetDisplayListCount()
        {
            int count = 0;
            foreach(TickerItemBase ti in m_DisplayList)
            {
                if (ti.Location.X >= 0 && ti.Location.Y >= 0)
                    count ++;
            }
            return count;
        }

        /// <summary>
        /// Returns the age of the oldest drawn item still outside the view: at or beyond the
        /// control width on Left, at a negative X on Right. Returns zero when there is none.
        /// </summary>
        private TimeSpan GetDisplayListDelay()
        {
            DateTime last = DateTime.MaxValue;
            foreach(TickerItemBase ti in m_DisplayList)
            {

                if (this.m_ScrollDirection == ScrollerDirection.Left)
                    if (ti.Location.X < this.m_ParentControl.Width) 
                        continue;

                if (this.m_ScrollDirection == ScrollerDirection.Right)
                    if (ti.Location.X >= 0) continue;
                
                if(ti.UpdTime < last)
                    last = ti.UpdTime;
            }
            if(last == DateTime.MaxValue)
                return TimeSpan.FromTicks(0);
            return DateTime.Now - last;
        }

        /// <summary>
        /// Returns the age of the first pending item, in list order, whose Id is at least id;
        /// returns zero when there is no list or no such item.
        /// </summary>
        private TimeSpan GetRenderListDelay(int id)
        {
            lock(this)
            {
                if(m_RenderList == null)
                    return TimeSpan.FromTicks(0);
                foreach(TickerItemBase ti in m_RenderList)
                {
                    if(ti.Id >= id)
                    {
                        return (DateTime.Now - ti.UpdTime);
                    }
                }
            }
            return TimeSpan.FromTicks(0);
        }

        /// <summary>
        /// Purges both the ticker list and the render list. The old items are collected first and
        /// removed afterwards, since removing from a List during its foreach would throw.
        /// </summary>
        private void DeleteDelayedItems(int delay)
        {
            lock(this)
            {
                if(m_TickerList != null)
                    m_TickerList.DeleteDelayedItems(delay);
                if(m_RenderList == null)
                    return;
                DateTime now = DateTime.Now;
                List<TickerItemBase> delayed = new List<TickerItemBase>();
                foreach(TickerItemBase ti in m_RenderList)
                {
                    if((now - ti.UpdTime).TotalSeconds > delay)
                        delayed.Add(ti);
                }
                foreach(TickerItemBase item in delayed)
                    m_RenderList.Remove(item);
            }
        }

        /// <summary>
        /// The backlog adds up items waiting in the ticker list, pending render items and on-screen
        /// items. The delay is the largest of three ages. Speed is set to the maximum at the fast
        /// thresholds, (max+1)/2 at the slow ones, and 1 otherwise. With a maximum of 3 the slow
        /// speed is 2; with 4 it is also 2.
        /// </summary>
        private void AdjustScrollSpeed()
        {
            int queue_count = m_TickerList.GetCountFrom(m_LastRenderedId);
            lock(this)
            {
                if(m_RenderList != null)
                    queue_count += m_RenderList.Count;
            }
            
            queue_count += GetDisplayListCount();

            TimeSpan delay = m_TickerList.GetDelayFrom(m_LastRenderedId);
            
            TimeSpan NextDisplayDelay = GetDisplayListDelay();
            if(NextDisplayDelay > delay)
                delay = NextDisplayDelay;
            
            NextDisplayDelay = GetRenderListDelay(m_LastRenderedId);
            if(NextDisplayDelay > delay)
                delay = NextDisplayDelay;
            
            // The purge happens after the counts and delay were taken, so this call still picks
            // the speed from the values before the purge.
            if(delay.TotalSeconds >= m_ParentControl.OverflowBufDelay)
                this.DeleteDelayedItems(m_ParentControl.OverflowBufDelay);

            if(queue_count >= m_ParentControl.FastBufSize || delay.TotalSeconds >= m_ParentControl.FastBufDelay)
                m_ScrollSpeed = m_MaxScrollSpeed;
            else if(queue_count >= m_ParentControl.SlowBufSize || delay.TotalSeconds >= m_ParentControl.SlowBufDelay)
                m_ScrollSpeed = (m_MaxScrollSpeed + 1) / 2;
            else
                m_ScrollSpeed = 1;
        }

        /// <summary>
        /// Null and duplicate items, as judged by Contains, are ignored; past the cap, the oldest
        /// entry is dropped.
        /// </summary>
        private void AddToDisplayList(TickerItemBase ti)
        {
            if (ti == null)
                return;

            if (this.m_DisplayList.Contains(ti))
                return;

            m_DisplayList.Add(ti);
            if (m_DisplayList.Count > Scroller.m_MaxDisplayItems)
                m_DisplayList.RemoveAt(0);
        }
		

        /// <summary>
        /// Counts only items not yet fetched, without the ones already waiting in the render list.
        /// </summary>
        internal int WaitingInLine
        {
            get
            {
                return m_TickerList.GetCountFrom(m_LastRenderedId);
            }
        }

        /// <summary>
        /// The speed is adjusted once per batch. The item that starts a scroll is still drawn and
        /// removed, because the flag stops the loop only on the next iteration. Drawn items are
        /// removed from the passed list, so the rest wait for the next tick, and the buffer is
        /// shown only if something was drawn.
        /// </summary>
        private void DoRender(List<TickerItemBase> render_list)
        {
            if(render_list == null || render_list.Count == 0)
                return;

            this.AdjustScrollSpeed();
            List<TickerItemBase> list = new List<TickerItemBase>();
            foreach(TickerItemBase ti in render_list)
            {
                if(this.m_InScroll)
                    break;
                DoRender(ti);
                list.Add(ti);
            }
            foreach(TickerItemBase ti in list)
            {
                render_list.Remove(ti);
            }
            if(list.Count > 0)
                this.m_BufferedGraphics.Render();
        }

        /// <summary>
        /// Nulls both fields, so a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if(this.m_BufferedGraphics != null)
            {
                this.m_BufferedGraphics.Dispose();
                this.m_BufferedGraphics = null;
            }
            if(this.m_BufferedContext != null)
            {
                this.m_BufferedContext.Dispose();
                this.m_BufferedContext = null;
            }
        }
    }
}
