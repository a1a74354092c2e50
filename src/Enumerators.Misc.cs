/*
 * Small UI enums for point display, tree buttons and update triggers, plus an order-changed event
 * delegate.
 */
using System;

namespace Solvelin.Ace.UI
{
    public enum TheoreticPointDisplay
    {
        Auto,
        NoTheoretic,
        All,
        None
    }

    public delegate void TorenOrderChangedHandler(object sender, EventArgs e);

    internal enum TreeButtonType
    {
        Minus,
        Plus
    }

    public enum UpdateOn
    {
        SelectionChanged,
        DoubleClick
    }
}
