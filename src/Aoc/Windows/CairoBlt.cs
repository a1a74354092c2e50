using System;
using System.Runtime.InteropServices;

namespace Aoc.Windows
{
	/// <summary>BitBlt of a drawing surface onto itself under Mono, where gdi32 maps to libgdiplus, whose BitBlt garbles
	/// overlapping copies (the tickers' scroll steps). There the HDC that Graphics.GetHdc hands out is libgdiplus's
	/// Graphics object, whose second field is its cairo context; the context's target is the image surface holding
	/// the pixels, whose rows are moved here.</summary>
	internal static class CairoBlt
	{
		const string Cairo = "libcairo.so.2";
		[DllImport(Cairo)] static extern int cairo_status(IntPtr cr);
		[DllImport(Cairo)] static extern IntPtr cairo_get_target(IntPtr cr);
		[DllImport(Cairo)] static extern int cairo_surface_get_type(IntPtr s);
		[DllImport(Cairo)] static extern void cairo_surface_flush(IntPtr s);
		[DllImport(Cairo)] static extern void cairo_surface_mark_dirty(IntPtr s);
		[DllImport(Cairo)] static extern int cairo_image_surface_get_format(IntPtr s);
		[DllImport(Cairo)] static extern IntPtr cairo_image_surface_get_data(IntPtr s);
		[DllImport(Cairo)] static extern int cairo_image_surface_get_width(IntPtr s);
		[DllImport(Cairo)] static extern int cairo_image_surface_get_height(IntPtr s);
		[DllImport(Cairo)] static extern int cairo_image_surface_get_stride(IntPtr s);

		static bool s_Unavailable = !Aoc.Misc.Misc.IsMono;

		/// <summary>Copies the w×h rectangle at (sx,sy) to (x,y) on the same surface; false when it can't.</summary>
		public static bool Copy(IntPtr hdc, int x, int y, int w, int h, IntPtr src, int sx, int sy)
		{
			if (s_Unavailable || hdc == IntPtr.Zero || src != hdc) return false;
			try
			{
				IntPtr ct = Marshal.ReadIntPtr(hdc, IntPtr.Size);
				if (ct == IntPtr.Zero || cairo_status(ct) != 0) return false;
				IntPtr s = cairo_get_target(ct);
				if (s == IntPtr.Zero || cairo_surface_get_type(s) != 0 || cairo_image_surface_get_format(s) > 1) return false; // 32-bit image
				cairo_surface_flush(s);
				IntPtr data = cairo_image_surface_get_data(s);
				int W = cairo_image_surface_get_width(s), H = cairo_image_surface_get_height(s), stride = cairo_image_surface_get_stride(s);
				if (x < 0) { sx -= x; w += x; x = 0; }
				if (sx < 0) { x -= sx; w += sx; sx = 0; }
				if (y < 0) { sy -= y; h += y; y = 0; }
				if (sy < 0) { y -= sy; h += sy; sy = 0; }
				w = System.Math.Min(w, System.Math.Min(W - x, W - sx));
				h = System.Math.Min(h, System.Math.Min(H - y, H - sy));
				if (data == IntPtr.Zero || w <= 0 || h <= 0) return true;
				byte[] row = new byte[w * 4];
				for (int i = 0; i < h; i++)
				{
					int r = y <= sy ? i : h - 1 - i;   // rows moving up go top first, moving down bottom first
					Marshal.Copy(new IntPtr(data.ToInt64() + (long)(sy + r) * stride + sx * 4), row, 0, row.Length);
					Marshal.Copy(row, 0, new IntPtr(data.ToInt64() + (long)(y + r) * stride + x * 4), row.Length);
				}
				cairo_surface_mark_dirty(s);
				return true;
			}
			catch (DllNotFoundException) { s_Unavailable = true; }
			catch (EntryPointNotFoundException) { s_Unavailable = true; }
			return false;
		}
	}
}
