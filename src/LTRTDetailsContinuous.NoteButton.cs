/*
 * Reads the note stored for noteRtLabel's item and field through CoreClient and shows it as text
 * in a modal NoteDialog; the partial class also declares a minimize-click delegate type.
 */
#region

using System;
using System.Windows.Forms;
using Solvelin.Ace.UI;
using Aoc.Core;
using Solvelin.Ace.UI.ViewModel;
using Aoe.Setup;
using AocBase;
using Aoc.Misc;
using Mzi;
using Aoc.Core.Commands;
using Mzi.Core;

#endregion

namespace Solvelin.Ace.UI
{
    public partial class LTRTDetailsContinuous : LTRTDetailsBase
    {
        #region Events

        public delegate void MinimizeClickHandler(object sender, LTRTDetailsEventArgs e);

        #endregion

        #region Methods

        #region Handlers

        private void noteButton_Click(object sender, EventArgs e)
        {
            // The empty default means the dialog gets "" rather than null when no note exists.
            var notetxt = "";
            var note = CoreClient.GetData(noteRtLabel.Item, noteRtLabel.Field, null);
            if (note != null)
                notetxt = note.ToString();

            var d = new NoteDialog(notetxt, noteRtLabel.Item);

            // Blocks until the dialog closes, and its result is ignored.
            d.ShowDialog();
        }

        #endregion

        #endregion
    }
}
