/*
 * A dialog for recoloring the pens (drawn lines) of each study in a study area. The constructor
 * saves the area's pens as a string and fills the list with one entry per study. Selecting a study
 * shows up to four color pickers for its first four pens, and each picker writes its value
 * straight into that pen. Null pens are filled lazily from the skin when a study is shown. Cancel
 * restores the saved string, reset rebuilds the pens from defaults, and OK keeps the edits.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Easychart.Finance;

namespace Solvelin.Ace.UI
{
	public partial class ChartPenEditor : Form
	{
		/// <summary>
		/// Pens of the area as they were when the dialog opened; cancel restores them from this
		/// string.
		/// </summary>
		string m_DefaultColorsString;
		BaseStudyArea m_Area;
		FormulaSkin m_Skin;
		BaseStudy m_SelectedStudy;

		public ChartPenEditor(BaseStudyArea area, FormulaSkin skin)
		{
			InitializeComponent();

			m_Area = area;
			m_Skin = skin;

			// Taken before SetAreaToView, because showing studies pads their pen lists and
			// replaces null pens with new ones.
			m_DefaultColorsString = m_Area.StudiesPensToString();

			SetAreaToView(m_Area);
		}

		private void SetAreaToView(BaseStudyArea area)
		{
			m_StudiesList.Items.Clear();

			if (m_Area == null)
				return;

			for (int i = 0; i < m_Area.Count; i++)
			{
				BaseStudy bs = m_Area[i];
				if (bs.Pens.Count == 0)
				{
					FormulaPackage fp = BaseStudy.GetStudyPackagesInfo(bs.Name);
					UpdateStudyPensCount(bs, fp);
				}
				m_StudiesList.Items.Add(new BaseStudyViewer(bs));
			}
			// SetSelected raises SelectedIndexChanged, which sets m_SelectedStudy. Without it, the
			// picker handlers would find no selected study and ignore edits.
			if (m_Area.Count > 0)
				m_StudiesList.SetSelected(0, true);

			if (m_Area.Count > 0)
				SetBaseStudyToView(m_Area[0]);
		}

		/// <summary>
		/// Appends null pens until the count matches the formula package. Extra pens are never
		/// removed, and the nulls are filled later by GetLineColor.
		/// </summary>
		private void UpdateStudyPensCount(BaseStudy bs, FormulaPackage fp)
		{
			if (bs == null || fp == null || bs.Pens.Count == fp.Count)
				return;

			while (bs.Pens.Count < fp.Count)
				bs.Pens.Add(null);
		}

		private void SetBaseStudyToView(BaseStudy bs)
		{
			FormulaPackage fp = BaseStudy.GetStudyPackagesInfo(bs.Name);

			// All four rows are hidden first, so rows left over from a study with more pens
			// disappear. A dividend study shows no rows at all.
			m_ColorPicker1.Visible = m_GraphName1.Visible = false;
			m_ColorPicker2.Visible = m_GraphName2.Visible = false;
			m_ColorPicker3.Visible = m_GraphName3.Visible = false;
			m_ColorPicker4.Visible = m_GraphName4.Visible = false;

			if (bs == null || bs.Name == StudiesManager.DividendStudyName)
				return;

			UpdateStudyPensCount(bs, fp);

			PenMapperList pens = bs.Pens;

			int startidx = GetStudyStartLinesIndex(bs);

			if (pens.Count > 0)
			{
				m_ColorPicker1.Value = GetLineColor(bs, 0, startidx);
				m_ColorPicker1.Visible = true;

				// For the main study, the first label stays hidden; only its color picker is
				// shown.
				if (!bs.IsMain)
				{
					if (fp != null && fp.Count > 0)
						m_GraphName1.Text = fp[0].Name;
					m_GraphName1.Visible = !string.IsNullOrEmpty(m_GraphName1.Text);
				}
			}

			if (pens.Count > 1)
			{
				m_ColorPicker2.Value = GetLineColor(bs, 1, startidx);
				m_ColorPicker2.Visible = true;
				if (fp != null && fp.Count > 1)
					m_GraphName2.Text = fp[1].Name;
				m_GraphName2.Visible = !string.IsNullOrEmpty(m_GraphName2.Text);
			}

			if (pens.Count > 2)
			{
				m_ColorPicker3.Value = GetLineColor(bs, 2, startidx);
				m_ColorPicker3.Visible = true;
				if (fp != null && fp.Count > 2)
					m_GraphName3.Text = fp[2].Name;
				m_GraphName3.Visible = !string.IsNullOrEmpty(m_GraphName3.Text);
			}

			if (pens.Count > 3)
			{
				m_ColorPicker4.Value = GetLineColor(bs, 3, startidx);
				m_ColorPicker4.Visible = true;
				if (fp != null && fp.Count > 3)
					m_GraphName4.Text = fp[3].Name;
				m_GraphName4.Visible = !string.IsNullOrEmpty(m_GraphName4.Text);
			}
		}

		/// <summary>
		/// Returns Blue when idx is past the pen list. A null pen is first replaced by a new
		/// PenMapper, so the ValueChanged handlers, which skip null pens, can edit it. Its color is
		/// the skin's formula color for this formula and index if one exists, otherwise the skin
		/// palette entry (startidx + idx) mod length, or Blue without a skin. Example: startidx 3,
		/// idx 1, palette of 4 colors gives Colors[0].
		/// </summary>
		private Color GetLineColor(BaseStudy bs, int idx, int startidx)
		{
			PenMapperList pens = bs.Pens;
			Color c = Color.Blue;
			if (pens.Count <= idx)
				return c;

			if (pens[idx] == null)
			{
				if (m_Skin != null)
				{
					bool formulaColorFound = false;

					if (m_Skin.FormulaColors != null && bs.FormulaBase != null)
					{
						PenMapper pm = m_Skin.FormulaColors.GetPen(bs.FormulaBase.Name, idx);
						if (pm != null)
						{
							c = pm.Color;
							formulaColorFound = true;
						}
					}

					if (!formulaColorFound)
					{
						c = m_Skin.Colors[(startidx + idx) % m_Skin.Colors.Length];
					}
				}
				pens[idx] = new PenMapper(c);
			}

			return pens[idx].Color;
		}

		/// <summary>
		/// Sums the pen counts of studies 0 through the study's own index and subtracts one; the
		/// first study gets 0. Example: pen counts 2 and 3, study at index 1: 5 - 1 = 4.
		/// </summary>
		private int GetStudyStartLinesIndex(BaseStudy bs)
		{
			if (m_Area == null || bs == null)
				return 0;
			int studyIndex = m_Area.StudyIndex(bs);
			if (studyIndex <= 0)
				return 0;

			int res = 0;
			for (int i = 0; i <= studyIndex && i < m_Area.Count; i++)
			{
				BaseStudy bs2 = m_Area[i];
				res += bs2.Pens.Count;
			}

			if (res > 0)
				return res - 1;

			return 0;
		}

		public BaseStudyArea Area
		{
			get { return m_Area; }
		}

		public FormulaSkin Skin
		{
			get { return m_Skin; }
		}

		private void m_StudiesList_SelectedIndexChanged(object sender, EventArgs e)
		{
			m_SelectedStudy = null;
			int idx = m_StudiesList.SelectedIndex;
			if (idx < 0 || idx > m_Area.Count)
				return;

			m_SelectedStudy = m_Area[idx];

			SetBaseStudyToView(m_SelectedStudy);
		}

		/// <summary>
		/// Writes only when the pen exists and is not null, so nothing is written before
		/// GetLineColor has created it.
		/// </summary>
		private void m_ColorPicker1_ValueChanged(object sender, EventArgs e)
		{
			if (m_SelectedStudy == null)
				return;
			if (m_SelectedStudy.Pens.Count > 0 && m_SelectedStudy.Pens[0] != null)
				m_SelectedStudy.Pens[0].Color = m_ColorPicker1.Value;
		}

		private void m_ColorPicker2_ValueChanged(object sender, EventArgs e)
		{
			if (m_SelectedStudy == null)
				return;
			if (m_SelectedStudy.Pens.Count > 1 && m_SelectedStudy.Pens[1] != null)
				m_SelectedStudy.Pens[1].Color = m_ColorPicker2.Value;
		}

		private void m_ColorPicker3_ValueChanged(object sender, EventArgs e)
		{
			if (m_SelectedStudy == null)
				return;
			if (m_SelectedStudy.Pens.Count > 2 && m_SelectedStudy.Pens[2] != null)
				m_SelectedStudy.Pens[2].Color = m_ColorPicker3.Value;
		}

		private void m_ColorPicker4_ValueChanged(object sender, EventArgs e)
		{
			if (m_SelectedStudy == null)
				return;
			if (m_SelectedStudy.Pens.Count > 3 && m_SelectedStudy.Pens[3] != null)
				m_SelectedStudy.Pens[3].Color = m_ColorPicker4.Value;
		}

		private void m_OkBtn_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void m_CancelBtn_Click(object sender, EventArgs e)
		{
			if (m_Area == null)
				return;

			// Puts back the colors saved by the constructor before closing, undoing every picker
			// edit made in this dialog.
			m_Area.StringToStudiesPens(m_DefaultColorsString);
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Resets the area's pens, then gives each study a Clone of its chooser default pens, when
		/// that list is non-empty, rather than the list itself. The dialog then closes with OK.
		/// </summary>
		private void m_TotalResetBtn_Click(object sender, EventArgs e)
		{
			if (m_Area == null)
				return;

			
			m_Area.ResetPens();

			for (int i = 0; i < m_Area.Count; i++)
			{
				BaseStudy tmpstudy = m_Area[i];
				StudyInfo tmp = StudyChooser.GetStudyInfo(tmpstudy.Name);
				if (tmp != null && tmp.Pens != null && tmp.Pens.Count != 0)
					tmpstudy.Pens = tmp.Pens.Clone() as PenMapperList;
			}
			
			DialogResult = DialogResult.OK;
			Close();
		}
	}

	public class BaseStudyViewer
	{
		public BaseStudy m_Study;

		public BaseStudyViewer(BaseStudy bs)
		{
			m_Study = bs;
		}

		public BaseStudy Study
		{
			get { return m_Study; }
		}

		/// <summary>
		/// The ListBox shows this text: Text for main and Ace studies, StudyString for the others.
		/// </summary>
		public override string ToString()
		{
			if (m_Study == null)
				return string.Empty;
			if (m_Study.IsMain || m_Study.IsAceStudy)
				return m_Study.Text;
			return m_Study.StudyString();
		}
	}
}
