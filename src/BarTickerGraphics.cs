/*
 * Draws a horizontally scrolling ticker of TickerItem entries into an off-screen buffer that is
 * MaxStringWidth pixels wider than the parent BarTicker, and shifts that buffer a pixel at a time.
 * StartRendering wraps each item in a BarDispElement, and Redraw lays the items out from
 * m_StartPoint through DoRender and RenderItem until one runs past the right edge. That sets
 * ScrollNeeded, which turns on the timer. Each DoScroll then blits the buffer by SpeedX and moves
 * every item location to match. When the end of the laid-out content enters the client area, it
 * renders the next item in a cycle and applies any deferred data changes. In Right mode, X is
 * mirrored from the buffer's far edge, and GetHitItem mirrors mouse points the same way.
 */
using System;
using System.Collections.Generic;
using AceBase;
using Aoc.Windows;
using Aoc.Core;

namespace Solvelin.Ace.UI
{
	internal class BarTickerGraphics
	{
		/// <summary>
		/// The buffer is this many pixels wider than the control, which leaves room for an item
		/// that runs past the visible edge. MeasureItem also uses it as the layout width limit for
		/// each string.
		/// </summary>
		private const int MaxStringWidth				= 400;
		/// <summary>
		/// The number of pixels the content moves per DoScroll. m_StartPoint.X and the item
		/// locations are reduced by the same amount.
		/// </summary>
		private const int SpeedX						= 1;

		private ScrollerDirection m_ScrollerDirection   = ScrollerDirection.Right;

		private BarTicker m_Parent;

		private System.Drawing.Point m_StartingPoint	= new System.Drawing.Point(0, 0);

		private System.Drawing.BufferedGraphicsContext	m_BufferedContext;
		private System.Drawing.BufferedGraphics			m_BufferedGraphics;

		private System.Windows.Forms.Timer				m_ScrollTimer;

		private List<BarDispElement>					m_RenderList = new List<BarDispElement>();

		/// <summary>
		/// The X where the next item will be drawn, in unmirrored layout coordinates. It grows as
		/// items are rendered and shrinks by SpeedX on each scroll step.
		/// </summary>
		private System.Drawing.PointF					m_StartPoint;
			
		private	bool										m_ScrollNeeded;
		
		private System.Drawing.Font						m_Font;

		private	DrawStyle								m_TitleDrawStyle;

		/// <summary>
		/// Set by ItemDataChanged and cleared by DoDataChanged. While scrolling is active, this
		/// flag carries a change forward until the next wrap in DoScroll.
		/// </summary>
		private	bool									m_DataChanged;

		private	bool									m_Suspended;

		/// <summary>
		/// The index in m_RenderList of the next item to append when the content end scrolls into
		/// view. It may equal Count, and DoScroll wraps it back to 0.
		/// </summary>
		private int										m_StartIndex;

		internal BarTickerGraphics(BarTicker parentControl, System.Windows.Forms.Timer scrollTimer)
		{
			m_Parent				= parentControl;
			m_ScrollTimer			= scrollTimer;
			m_BufferedContext		= new System.Drawing.BufferedGraphicsContext();
			// The buffer is sized to the control, so it is rebuilt and redrawn on every resize.
			m_Parent.SizeChanged	+= new EventHandler(OnSizeChanged);
			CreateBuffer();
		}

		/// <summary>
		/// Returns or Sets the underlying Buffered Graphics for scrolling.
		/// </summary>
		public System.Drawing.BufferedGraphics BufferedGraphics
		{
			get {
				return m_BufferedGraphics; 
			}
			set {
				m_BufferedGraphics = value; 
			}
			
		}

		internal ScrollerDirection ScrollerDirection
		{
			get {
				return m_ScrollerDirection;
			}
			set {
				// The buffer's X offset and the drawing transform depend on direction, so a real
				// change rebuilds the buffer and lays everything out again.
				if (m_ScrollerDirection == value) {
					return;
				}
			    
				m_ScrollerDirection = value;
                CreateBuffer();
				Redraw();
			}
		}

		private void OnSizeChanged(object sender ,EventArgs e)
		{
			// A zero width or height, such as when the control is minimized, rebuilds nothing and
			// keeps the previous buffer.
			if (m_Parent.Width == 0 || m_Parent.Height == 0) {
				return;
			}
			CreateBuffer();
            Redraw();
		}

		public bool ScrollNeeded
		{
			get
			{
				return m_ScrollNeeded;
			}
			set
			{
				if (m_ScrollNeeded == value)
					return;

				m_ScrollNeeded = value;
				// The scroll timer runs exactly while content overflows, so RenderItem and Redraw
				// start and stop scrolling just by setting this property.
				m_ScrollTimer.Enabled = m_ScrollNeeded;
			}
		}

		private void CreateBuffer()
		{
			System.Drawing.BufferedGraphics oldBuffer	= m_BufferedGraphics;

			try {
				// For example, a 600x30 control gets a 1000x30 buffer. In Right mode the target
				// rectangle starts at X=-400, so the extra width lies to the left of the visible
				// area.
				m_BufferedContext.MaximumBuffer	= new System.Drawing.Size(m_Parent.Width + MaxStringWidth, m_Parent.Height);
				int offs						= 0;
				if (m_ScrollerDirection == ScrollerDirection.Right) {
					offs						= -MaxStringWidth;
				}
				// The new buffer is allocated before the old one is disposed. If allocation
				// throws, the catch returns, which keeps the old buffer and skips the erase.
				System.Drawing.BufferedGraphics newBuffer	= m_BufferedContext.Allocate(m_Parent.CreateGraphics(),
                    new System.Drawing.Rectangle(offs, 0, m_Parent.Width + MaxStringWidth, m_Parent.Height));
				if (oldBuffer != null) {
					oldBuffer.Dispose();
				}
				m_BufferedGraphics				= newBuffer;

				m_BufferedGraphics.Graphics.ResetTransform();
			}
			catch (Exception) {
				return;
			}

			EraseBuffer();
		}

		private void EraseBuffer()
		{
			if (m_BufferedGraphics == null)
				return;

			System.Drawing.Color color	= m_Parent.GetDrawStyle().BackColor;

			m_BufferedGraphics.Graphics.Clear(color);
		}
		
		internal void Redraw()
		{
			EraseBuffer();
			ResetLocationsFrom(0);
            
			// Centers the text line vertically. For example, Height 30 and a font height of 14
			// give Y=8.
			int yloc		= (m_Parent.Height - m_Parent.Font.Height) / 2;
			m_StartPoint	= m_StartingPoint;
			m_StartPoint.Y	= yloc;
			ScrollNeeded	= false;

			// A full layout starting at item 0. The returned count becomes the index where the
			// next appended item starts.
			m_StartIndex	= DoRender(0, 0);
			m_Parent.Invalidate();
		}

		internal System.Drawing.Font Font
		{
			get {
				// The font is cached on first read. Unlike the title style, OnSkinChanged does not
				// clear it.
				if (m_Font == null) {
					DrawStyle style	= m_Parent.GetDrawStyle();
					m_Font			= style.Font;
				}
				return m_Font;
			}
		}

		private string GetValueString(FieldInfo f, TickerItem t, out object val)
		{
			// A null field stands for the item's own name, which is drawn as the title. A missing
			// value yields an empty string, and an "N/A" value skips the formatter.
			if (f == null) {
				val					= null;
				return t.Name;
			}


			val						= t.Value(f.FullSymbol);
			if (val == null) {
				return String.Empty;
			}

			if (f.Formatter == null) {
				return val.ToString();
			}

			if (val.ToString() == "N/A") {
				return val.ToString();
			}
			return f.Formatter.ToString(val, val.GetType(), 20);
		}

			internal void OnSkinChanged()
			{
				// Clearing the cache makes TitleDrawStyle fetch the new skin's style on its next
				// read.
				m_TitleDrawStyle		= null;
				Redraw();
			}

			internal DrawStyle TitleDrawStyle
			{
				get {
					if (m_TitleDrawStyle == null) {
						m_TitleDrawStyle	= m_Parent.GetDrawStyle();
					}
					return m_TitleDrawStyle;
				}
				set {
					m_TitleDrawStyle	= value;
				}
			}

		/// <summary>
		/// Measures the size in pixels that a given TickerItem will take to be
		/// rendered under its current state.
		/// </summary>
		private System.Drawing.SizeF MeasureItem(System.Drawing.Graphics g,
			TickerItem ti)
		{
			//---
			//--- advance + padding
			//---
			float width					= 8.0F;
			// Width is 8 plus, for each string, its width plus 8. Height is the title height plus
			// 3, or the tallest field if larger. For example, a 40 px title and fields of 30 and
			// 50 give 8+48+38+58=152.
			float height				= 0.0F;

			System.Drawing.StringFormat format = System.Drawing.StringFormat.GenericTypographic;
			format.FormatFlags			|= System.Drawing.StringFormatFlags.MeasureTrailingSpaces;

			object val;
			string s					= GetValueString(null, ti, out val);
			
			//---	Measure the symbol
			System.Drawing.SizeF mySize	= g.MeasureString(s, TitleDrawStyle.Font, MaxStringWidth, format);
			width						+= mySize.Width + 8.0F;
			height						= mySize.Height + 3.0F;

			//---	Measure each field
			FieldInfoList fil			= m_Parent.FieldInfoList;
			foreach (FieldInfo fi in fil) {
				s						= GetValueString(fi, ti, out val);
				mySize					= g.MeasureString(s, Font, MaxStringWidth, format);
				width					+= mySize.Width + 8.0F;
				if (height < mySize.Height) {
					height				= mySize.Height;
				}
			}

			return new System.Drawing.SizeF(width, height);
		}

		private System.Drawing.SizeF DrawItem(BarDispElement item)
		{
			System.Drawing.Graphics g = m_BufferedGraphics.Graphics;

			//---
			//--- Set the dimensions of this item.
			//---
			System.Drawing.SizeF mySize	= MeasureItem(g, item.TickerItem);
			item.Size					= mySize;

			//--------------------------------------------
			//---
			//--- now that we know the dimensions, we can draw it.
			//---
			//--------------------------------------------			
			//---
			//--- We need to erase this item first.
			//---
            int origDir;                        // How text is laid out
			// For Left, drawing starts at X=0 and moves right. For Right, the origin is moved to
			// the buffer's far edge, X is negated and the erase rectangle extends leftward by the
			// item width. For example, a 600 px client puts the origin at 1000, so an item at X=50
			// that is 120 wide is erased from -170 to -50.
			float rectWidth				= 0.0f; // How erased text is laid out
			if (m_ScrollerDirection == ScrollerDirection.Left) {
				g.TranslateTransform(0,0);
				origDir					= 1;
			}
			else {
				g.TranslateTransform(m_Parent.ClientRectangle.Width + MaxStringWidth, 0);
				origDir					= -1;
				rectWidth				= item.Size.Width;
			}
			float erase_x				= ((origDir) * item.Location.X)  - rectWidth;

			System.Drawing.Color backColor	= m_Parent.GetDrawStyle().BackColor;
            using(System.Drawing.Brush brush	= new System.Drawing.SolidBrush(backColor)) {
                System.Drawing.RectangleF rect = new System.Drawing.RectangleF(erase_x, item.Location.Y, item.Size.Width, item.Size.Height);
			  System.Drawing.Rectangle r = System.Drawing.Rectangle.Ceiling(rect);
                g.FillRectangle(brush, r);
            }

                //---
			//--- draw the symbol
			//---
			FieldInfoList fil			= m_Parent.FieldInfoList;
			// The array holds the field list followed by a null slot. The loop runs backwards, so
			// the title (null) is drawn first and the fields follow in reverse list order.
			FieldInfo[] fields			= new FieldInfo[fil.Count + 1];
			fil.CopyTo(fields, 0);
			fields[fields.Length - 1]	= null;
			System.Drawing.PointF curp			= new System.Drawing.PointF(origDir * item.Location.X, item.Location.Y);

			for (int x=fields.Length - 1;x >= 0; x--) {
				FieldInfo fi			= fields[x];
				object val;
				string s				= GetValueString(fi, item.TickerItem, out val);
				DrawStyle drawStyle		= null;
			
				System.Drawing.StringAlignment textAlign	= System.Drawing.StringAlignment.Far;
				System.Windows.Forms.RightToLeft dir		= System.Windows.Forms.RightToLeft.No;
	            
				if (fi == null){
					drawStyle			= TitleDrawStyle;
				}
				else {
					string stance		= item.TickerItem.Stance(fi.FullSymbol);
					// The style for each field is chosen from the item's Stance for that field's
					// symbol.
					drawStyle			= m_Parent.GetDrawStyle("", fi, stance);	
				}

				if (drawStyle != null) {
					// Left mode draws text from the pen point rightward. Right mode keeps Far
					// alignment, so the text ends at the mirrored pen point.
					if (m_ScrollerDirection == ScrollerDirection.Left) {
						textAlign	= System.Drawing.StringAlignment.Near;
						dir			= System.Windows.Forms.RightToLeft.No;
					}

					System.Drawing.StringFormat format			= new System.Drawing.StringFormat();
					format.Alignment							= textAlign;
					if (dir == System.Windows.Forms.RightToLeft.Yes) {
						format.FormatFlags			       		|= System.Drawing.StringFormatFlags.DirectionRightToLeft;
					}
					else {
						format.FormatFlags						&= ~System.Drawing.StringFormatFlags.DirectionRightToLeft;
					}
						
					AceSkinManager.DrawTextWithStyle(g, s, curp, drawStyle, format);
					System.Drawing.SizeF actSize	= g.MeasureString(s, drawStyle.Font);
					// The pen advances by the measured text width plus 4, which is less than the 8
					// of padding MeasureItem adds. The item size stored from MeasureItem governs
					// layout, not this advance.
					int advance				= 4 + (int)Math.Ceiling(actSize.Width);

					curp.X					+= origDir * advance;
				}
			}
			g.ResetTransform();
			return item.Size;
		}

		private int RenderItem(BarDispElement item)
		{
			ScrollNeeded				= false;
			System.Drawing.Rectangle clientRect		= m_Parent.ClientRectangle;
		
			// If the start point is already past the right edge, nothing is drawn, the method
			// returns 0 and scrolling starts. Otherwise the item is drawn at the start point, the
			// start point moves past it and the method returns 1.
			if (m_StartPoint.X > clientRect.Right) {
				ScrollNeeded			= true;
				return 0;
			}
			item.Location				= m_StartPoint;
			System.Drawing.SizeF size	= DrawItem(item);
			item.Changed				= false;
			//---
			//--- advance the startPoint.X to the end of the item.
			//---
			
			m_StartPoint.X	+= size.Width;
			if (m_StartPoint.X > clientRect.Right) {
				ScrollNeeded			= true;
			}
			return 1;
		}

		private int DoRender(int startidx, int count)
		{
			if (m_RenderList.Count == 0) {
				return 0;
			}

			int rcount					= 0;
			int cidx					= startidx;
			// Rendering walks the list cyclically from startidx. It stops when an item reaches
			// past the right edge, or when rendered items plus count cover the whole list. For
			// example, with 5 items, startidx 3 and count 0, it tries items 3, 4, 0, 1 and 2.
			if (cidx >= m_RenderList.Count) {
				cidx					= 0;
			}

			while (true) {
				BarDispElement item			= m_RenderList[cidx];
				int scount					= RenderItem(item);
				rcount						+= scount;
				if (ScrollNeeded) {
					// The next item to append is the one after the last item drawn, or the same
					// item if it did not fit.
					m_StartIndex			= cidx + scount;
					break;
				}
				
				if (rcount + count >= m_RenderList.Count) {
					break;
				}

				cidx++;
				if (cidx >= m_RenderList.Count) {
					cidx				= 0;
				}
			}

			if (rcount > 0) {
				m_Parent.Invalidate();
			}
			return rcount;
		}

		private void StepScroll(int delta)
		{
			IntPtr hDC					= m_BufferedGraphics.Graphics.GetHdc();
			int ssizex;
			int ssizey;
			System.Drawing.Rectangle rect		= m_Parent.ClientRectangle;
            ssizex						= rect.Width + delta; 
            ssizey						= m_Parent.ClientRectangle.Height; 

			// Left mode copies the strip that starts SpeedX pixels in to X=0, which moves the
			// content left. Right mode copies the strip near the MaxStringWidth boundary SpeedX
			// pixels toward the far edge.
			if (m_ScrollerDirection == ScrollerDirection.Left) {
				Win32.BitBlt(hDC, 
							   0, 0, 
							   ssizex, ssizey, 
							   hDC, 
							   SpeedX, 0, 
							   NativeConstants.SRCCOPY);
				
			}
			else {
				Win32.BitBlt(hDC, 
							   MaxStringWidth - delta + SpeedX, 
							   0, 
							   ssizex, 
							   ssizey, 
							   hDC, 
							   MaxStringWidth - delta, 
							   0, 
							   NativeConstants.SRCCOPY);
			}

			m_BufferedGraphics.Graphics.ReleaseHdc(hDC);
			m_Parent.Invalidate();
		}

		internal void DoScroll()
		{
			if (ScrollNeeded == false)
				return;
		    
			float maxX					= m_StartPoint.X;
			// This is how far the end of the laid-out content lies beyond the right edge. For
			// example, a start point of 603.5 with Right=600 gives 4, so the buffer is blitted. At
			// 598.5 it gives -1, so the next item is appended at the start point.
			int delta					= (int)Math.Ceiling(maxX) - m_Parent.ClientRectangle.Right;
			if (delta < 0) { // scroll wrapped
				if (m_StartIndex >= m_RenderList.Count) {
					m_StartIndex		= 0;
				}
				BarDispElement item	= m_RenderList[m_StartIndex];
				RenderItem(item);
				m_Parent.Invalidate();
				m_StartIndex++;
				// Data changes deferred while scrolling are applied here, once a new item has been
				// appended.
				DoDataChanged();
				return;
			}

			StepScroll(delta);
			// The start point and every item location move by the same SpeedX as the pixels, so
			// hit tests and later appends stay aligned with the buffer.
			m_StartPoint.X				-= SpeedX;
			UpdateItemListLocations(SpeedX, 0);
		}

		private bool IsVisible(BarDispElement item)
		{
			bool visible				= !System.Drawing.Rectangle.Intersect(m_Parent.ClientRectangle, item.Bounds).IsEmpty;
			return visible;
		}

		private BarDispElement GetBTickerItem(TickerItem ti)
		{
			foreach (BarDispElement item in m_RenderList){
				if (item.TickerItem.Equals(ti)) {
					return item;
				}
			}
			return null;
		}

			internal void ItemDataChanged(TickerItem ti)
			{
				BarDispElement item			= GetBTickerItem(ti);

				if (item == null) {
					return;
				}

				item.Changed				= true;
				m_DataChanged				= true;
				// While the ticker is scrolling and not suspended, the redraw waits for DoScroll's
				// next wrap. Otherwise the change is drawn immediately.
				if (ScrollNeeded && (m_Suspended == false)) {
					return;
				}
				DoDataChanged();
			}

		private void ResetLocationsFrom(int x)
		{
			foreach (BarDispElement item in m_RenderList) {
				if (item.Location.X >= x) {
					// Items at or beyond x are moved left of zero, to their own width plus 2,
					// until they are laid out again.
					item.Location			= new System.Drawing.PointF(-item.Size.Width - 2.0F, 0.0F);
				}
			}
		}

		private void DoDataChanged()
		{
			if (m_DataChanged == false) {
				return;
			}
			m_DataChanged			= false;
			int redrawCount			= 0;
			int visibleCount		= 0;

			for (int x=0;x < m_RenderList.Count;x++) {
				BarDispElement item	= m_RenderList[x];

				if (IsVisible(item)) {
					visibleCount	++;
					if (item.Changed) {
						redrawCount					= x;
						System.Drawing.SizeF oldsize	= item.Size;
						System.Drawing.SizeF newsize	= DrawItem(item);
					    item.Changed				= false;
						redrawCount						++;

						if (visibleCount == m_RenderList.Count) {
							break;
						}

						// If a redrawn item grew, it would overlap the next one. Everything after
						// its new end is re-laid out from the following item, cycling through the
						// list and continuing from that point.
						if (newsize.Width > oldsize.Width) {
							//---
							//--- Draw from here.
							//---
							int newXs				= (int)(item.Location.X + item.Size.Width);
							int idx					= x + 1;
							if (idx >= m_RenderList.Count) {
								idx					= 0;
							}
							item					= m_RenderList[idx];
							ResetLocationsFrom(newXs);
							m_StartPoint.X			= newXs;
							DoRender(idx, visibleCount);
							return;
						}
					}
				}
				else {
					// Reaching an invisible item means the content overflows, so scrolling is
					// turned on. The loop ends after the run of visible items.
					ScrollNeeded	= true;
					if (visibleCount > 0) {
						break;
					}
				}
			}
		    
			if (redrawCount > 0) {
				m_Parent.Invalidate();
			}
		}

		private void UpdateItemListLocations(int offsX, int offsY)
		{
			foreach (BarDispElement item in m_RenderList) {
				item.Offset(offsX, offsY); 				
			}
		}

		internal bool Suspended
		{
			get {
				return m_Suspended;
			}
			set {
				m_Suspended		= value;
			}
		}

		public void StartRendering(List<TickerItem> itemlist)
		{
			// Any previous elements are discarded. The new list is laid out from the start with
			// fresh BarDispElement wrappers.
			m_RenderList.Clear();

			foreach (TickerItem ti in itemlist) {
				BarDispElement bti	= new BarDispElement(ti);
				m_RenderList.Add(bti);
			}

			Redraw();
		}

		internal TickerItem GetHitItem(System.Drawing.Point p)
		{
			if (m_ScrollerDirection == ScrollerDirection.Right) {
				// Item locations are stored in mirrored X for Right mode, so the click point is
				// mirrored against the control width before the bounds test.
				p.X		= m_Parent.Width - p.X;
			}
			foreach (BarDispElement item in m_RenderList) {
				if (item.Bounds.Contains(p)) {
					return item.TickerItem;
				}
			}
			return null;
		}
	}
}
