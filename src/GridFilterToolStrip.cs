/*
 * Hosts a GridFilterControl in a tool strip and keeps it in step with a FastGrid's filter for the
 * grid's selected column. When the selected column changes, SetControlValues finds the last filter
 * node for that column in the cluster and writes its operator and values into the control, with
 * change events muted. When the user edits the control, m_Control_Changed parses the text into
 * typed values and then creates, updates or removes that column's node in the cluster filter. It
 * then requests a new cluster id and marks MziGui dirty. Double values are scaled by a factor
 * taken from the column's format string, both on the way in and on the way out.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Aoc;
using Aoc.Core;
using Aoc.CoreClient;
using System.Reflection;
using FieldInfo = Aoc.Core.FieldInfo;

namespace Solvelin.Ace.UI
{
	class GridFilterToolStrip:ToolStripControlHost
	{
		PropertyInfo m_PropertyInfo;
		FastGrid m_Grid;
		GridFilterControl m_Control;
		/// <summary>
		/// The column whose filter the control is showing, or null while the control is disabled.
		/// It is compared by reference with the grid's selected column, so an unchanged selection
		/// does not reload the control.
		/// </summary>
		FieldInfo m_CurrentColumn;

		public GridFilterToolStrip(IMziControl c, PropertyInfo pi) : base(new GridFilterControl())
		{
			m_PropertyInfo = pi;
			// If the control is not a FastGrid, m_Grid stays null, so the filter control stays
			// disabled and no column events are subscribed.
			m_Grid = c as FastGrid;

			m_Control = Control as GridFilterControl;
				
			m_Control.Changed += new EventHandler(m_Control_Changed);
			SetControlValues();

			if (m_Grid != null)
			{
				m_Grid.SelectedColumnChanged += new EventHandler(m_Grid_SelectedColumnChanged);
			}	
		}

		
		public GridFilterControl FilterControl
		{
			get { return m_Control; }
		}

		private void SetControlValues()
		{
			// Change events are muted during the reset so that writing Operator and Value does not
			// call m_Control_Changed and rewrite the cluster filter.
			m_Control.ChangedEventEnabled = false;
			m_Control.Enabled = false;
			m_Control.Operator = "none";
			m_Control.Value = null;

			m_Control.ChangedEventEnabled = true;
			m_CurrentColumn = null;

			if (m_Grid == null) return;
			FieldInfo cFieild = m_Grid.SelectedColumn;
			m_Control.Enabled = cFieild != null;
			if (cFieild == null) return;
			m_CurrentColumn = cFieild;

			if (m_Grid.Cluster != null && m_Grid.Cluster.Filter != null)
			{
				string op;
				object val1, val2;

				// Only the last node that refers to this column is shown; its operator and its one
				// or two constants come back through the out parameters.
				ExpNode node = m_Grid.Cluster.Filter.FindLastFieldNode(cFieild, out op, out val1, out val2);
				if (node == null) return;

				m_Control.ChangedEventEnabled = false;
				m_Control.Operator = op;
				if (val1 == null) m_Control.Value = string.Empty;
				else if (op != "in" && op != "notin")
				{
					m_Control.Value = GetValueString(val1, false);
				}
				else
				{
					// Range operators show both bounds joined by a comma, the same form that
					// GetConditionValues splits. An open bound prints as empty, so an int range
					// with val1 int.MinValue and val2 10 shows ",10".
					m_Control.Value = GetValueString(val1, false)+","+ GetValueString(val2, false);
				}
				m_Control.ChangedEventEnabled = true;
			}
		}

		void m_Grid_SelectedColumnChanged(object sender, EventArgs e)
		{
			// Because the comparison is by reference, reselecting the same column keeps whatever
			// the user is typing.
			if (m_Grid == null || m_Grid.SelectedColumn == m_CurrentColumn) return;
			SetControlValues();
		}

		
		void m_Control_Changed(object sender, EventArgs e)
		{
			FieldInfo cFieild = m_Grid.SelectedColumn;
			if (cFieild == null) return;

			string op = m_Control.Operator;
			object val1, val2;
			// If the input cannot be parsed, the filter is left untouched.
			if (!GetConditionValues(cFieild, out val1, out val2)) return;

			ClientCluster cluster = m_Grid.Cluster;
			// With no filter yet, a new single-node filter is created unless the operator is none.
			if (cluster.Filter == null)
			{
				if (op == "none") return;
				cluster.Filter = new ExpNode(cFieild, op, val1, val2);
			}
			else
			{
				string oldOp;
				object oldVal1, oldVal2;

				ExpNode filterNode = cluster.Filter.FindLastFieldNode(cFieild, out oldOp, out oldVal1, out oldVal2);
				if (filterNode != null)
				{
					// Operator none removes the column's condition; any other operator rewrites
					// the existing node in place instead of adding a second one.
					if (op == "none")
					{
						cluster.Filter = cluster.Filter.RemoveNode(filterNode);
					}
					else
					{
						filterNode.Set2FieldOpConstNode(cFieild, op, val1, val2);
					}
				}
				else
				{
					if (op != "none")
					{
						cluster.Filter = cluster.Filter.AddFieldOpConstNode(false, cFieild, op, val1, val2);
					}
				}
			}

			cluster.GetNewClusterId(true);
			MziGui.Dirty = true;
		}

		private bool GetConditionValues(FieldInfo fieild, out object val1, out object val2)
		{
			// Operator none returns two nulls with success, which m_Control_Changed treats as
			// removing the condition.
			val1 = val2 = null;

			string sVal = m_Control.Value;
			string op = m_Control.Operator;
			if (op == "none") return true;

			if (op == "in" || op == "notin")
			{
				// Range input must have exactly two comma-separated parts. An empty part becomes
				// the type's extreme value, so "5," on an int column gives 5 and int.MaxValue.
				string[] sVals = sVal.Split(',');
				if (sVals.Length != 2) return false;

				if (string.IsNullOrEmpty(sVals[0]))
				{
					val1 = GetMinValue(fieild);
				}
				else if (!AceBase.TryParseValue(sVals[0], fieild, out val1)) return false;

				if (string.IsNullOrEmpty(sVals[1]))
				{
					val2 = GetMaxValue(fieild);
				}
				else if (!AceBase.TryParseValue(sVals[1], fieild, out val2)) return false;
			}
			else if (op == "like" || op == "notlike")
			{
				if (sVal != null)
				{
					val1 = sVal;
				}
				else if (!AceBase.TryParseValue(sVal, fieild, out val1)) return false;
			}
			else if (!AceBase.TryParseValue(sVal, fieild, out val1)) return false;

			// Doubles are typed as displayed and converted back to stored units here, so 5 entered
			// in a percent-formatted column becomes 0.05.
			val1 = GetValue(val1, true);
			val2 = GetValue(val2, true);
			return true;
		}

		private object GetMinValue(FieldInfo fieild)
		{
			// Any data type other than these four returns null.
			if (fieild.DataType == typeof(DateTime)) return DateTime.MinValue;
			if (fieild.DataType == typeof(decimal)) return decimal.MinValue;
			if (fieild.DataType == typeof(double)) return double.MinValue;
			if (fieild.DataType == typeof(int)) return int.MinValue;

			return null;
		}

		private object GetMaxValue(FieldInfo fieild)
		{
			if (fieild.DataType == typeof(DateTime)) return DateTime.MaxValue;
			if (fieild.DataType == typeof(decimal)) return decimal.MaxValue;
			if (fieild.DataType == typeof(double)) return double.MaxValue;
			if (fieild.DataType == typeof(int)) return int.MaxValue;

			return null;
		}

		private object GetValue(object v, bool mult)
		{
			FieldInfo fieild = m_Grid.SelectedColumn;
			if (fieild == null) return v;

			if (!(v is double)) return v;
			// The extreme doubles used as open range bounds are left unscaled, so
			// ToStringWithoutExterme still prints them as empty.
			if ((double)v <= double.MinValue || (double)v >= double.MaxValue) return v;

			// When mult is true the value goes from displayed to stored by multiplying; when false
			// it goes from stored to displayed by dividing. For example, factor 0.01 turns a
			// stored 0.05 into a shown 5.
			double factor = GetFactorFromFormat(fieild.Formatter);

			if (mult) return ((double)v) * factor;
			return ((double)v) / factor;
		}

		private double GetFactorFromFormat(Formatter format)
		{
			if (format == null || format.FormatString == null) return 1;
			string s = format.FormatString;
			if (s == (rx)@"[;\|]") s = rx.Pre;
			// A percent sign gives factor 0.01 and a match with the second pattern gives 1000.
			// Anything else, including a missing formatter or format string, gives 1.
			if (s.Contains("%")) return 0.01;
			if (s == (rx)@",[^\.#0]*$") return 1000d;
			return 1;
		}

		private string GetValueString(object v, bool mult)
		{
			string sVal = ToStringWithoutExterme(v);
			// Extreme values return empty before any scaling, so open range bounds show as blank.
			if (string.IsNullOrEmpty(sVal)) return sVal;

			v = GetValue(v, mult);

			if (v is DateTime)
			{
				DateTime date = (DateTime)v;
				// Values at midnight show only the date, values on today's date show only the
				// time, and all others show both.
				if (date.Date == date) return date.ToString("dd/MM/yy");
				if (date.Date == DateTime.Now.Date) return date.ToString("HH:mm:ss");
				return date.ToString("dd/MM/yy HH:mm:ss");
			}
			return v.ToString();
		}

	

		/// <summary>
		/// The type checks are exact, so boxed values of any other type are printed with ToString
		/// unchanged.
		/// </summary>
		private static string ToStringWithoutExterme(object val)
		{
			if (val == null) return "";
			if (val.GetType() == typeof(DateTime))
			{
				DateTime dt = (DateTime)val;
				if (dt == DateTime.MinValue
					|| dt == DateTime.MaxValue)
				{
					return string.Empty;
				}

			}
			else if (val.GetType() == typeof(decimal))
			{
				decimal d = (decimal)val;
				if (d <= decimal.MinValue || d >= decimal.MaxValue)
				{
					return string.Empty;
				}

			}
			else if (val.GetType() == typeof(int))
			{
				int n = (int)val;
				if (n == int.MinValue || n == int.MaxValue)
				{
					return string.Empty;
				}

			}
			else if (val.GetType() == typeof(double))
			{
				double d = (double)val;
				if (d <= double.MinValue || d >= double.MaxValue)
				{
					return string.Empty;
				}
			}
			return val.ToString();
		}
		
		public override Size GetPreferredSize(Size constrainingSize)
		{
			Size s = base.GetPreferredSize(constrainingSize);
			// The width comes from the hosted control itself rather than from the base
			// measurement.
			s.Width = m_Control.Width;
			return s;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_Control != null)
				{
					// Removing a freshly created delegate works because delegates with the same
					// target and method compare equal. This lets the grid and the control release
					// this item.
					m_Control.Changed -= new EventHandler(m_Control_Changed);
				}
				m_Control = null;

				if (m_Grid != null)
				{
					m_Grid.SelectedColumnChanged -= new EventHandler(m_Grid_SelectedColumnChanged);
				}
				m_Grid = null;
				m_CurrentColumn = null;
				m_PropertyInfo = null;
			}
			base.Dispose(disposing);
		}

	}
}
