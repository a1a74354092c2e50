/*
 * Carries a details view mode and a flag telling whether that mode should be considered; both are
 * fixed at construction and read-only.
 */
using System;

namespace Solvelin.Ace.UI
{
	public class LTRTDetailsEventArgs : EventArgs
	{
		private ViewMode currentViewMode;
		private bool considerViewMode;

		public LTRTDetailsEventArgs( ViewMode currentViewMode, bool considerViewMode )
		{
			this.currentViewMode = currentViewMode;
			this.considerViewMode = considerViewMode;
		}

		public ViewMode CurrentViewMode{ get{ return currentViewMode; } }
		public bool ConsiderViewMode{ get{ return considerViewMode; } }
	}
}
