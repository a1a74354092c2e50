/*
 * Turns cluster row updates into a list of (X, Y, Y2) points for a field graph and derives axis
 * captions, formatters, bounds and tick limits for it. SetUpdates resizes the raw list with
 * SetItemsCount, writes each cell into its row's item, and then calls DoFilterValues.
 * DoFilterValues rebuilds FilteredList from cloned items using the current DataFilter and log-axis
 * options, and recomputes MinX/MaxX/MinY/MaxY and NaNOrZeroCount. Both lists are guarded by a
 * TimedLock on m_ItemInfoList, and readers get copies or single items taken under that lock. The
 * owned cluster is registered with the core client on creation and unregistered when Cluster is
 * set to null, which Dispose does.
 */
using System;
using System.Collections.Generic;
using Aoc;
using Aoc.Core;
using Aoc.CoreClient;

#pragma warning disable 219

namespace Solvelin.Ace.UI {
	#region class FieldGraphHelper

	/// <summary>
	/// just a helper class for code sanity:
	/// has all the logic that would be in the control
	/// </summary>
	public class FieldGraphHelper : IClusterUser {
		/// <summary>
		/// Creates an owned cluster with an empty definition; assigning it through the Cluster
		/// setter registers it, because its owner is this helper.
		/// </summary>
		public FieldGraphHelper(ICoreClient client, IFieldGraphHelperUser user) {
			this.FilteredList = new FieldGraphItemList();
			this.CoreClient = client;
			m_InnerClusterUser = user;
			this.Cluster = this.CoreClient.CreateCluster("", this);
		}
		private IFieldGraphHelperUser m_InnerClusterUser;
		private ClientCluster m_InnerCluster;

		public ICoreClient CoreClient { get; private set; }

	#region axises stuff

		public FieldInfo AxisXField {
			get { return m_AxisXField; }
			set {
				if (m_AxisXField == value) return;
				m_AxisXField = value;
				// Takes the formatter the core client holds for the field's symbol; AxisXFormatter
				// falls back to "0.##" whenever this is null.
				m_AxisXFormatter = CoreClient.GetFieldInfo(m_AxisXField.Symbol, "").Formatter;
			}
		}
		private FieldInfo m_AxisXField;

		public string AxisXCaption {
			get {
				// Uses the header with each '|' turned into a space, and uses the symbol when the
				// header is empty.
				return String.IsNullOrEmpty(this.AxisXField.Header) ? this.AxisXField.Symbol : this.AxisXField.Header.Replace("|", " ");
			}
		}

		public Formatter AxisXFormatter {
			get {
				if (m_AxisXFormatter == null) {
					m_AxisXFormatter = new Formatter("0.##");
				}
				return m_AxisXFormatter;
			}
		}
		private Formatter m_AxisXFormatter = null;

		public FieldInfo AxisYField {
			get { return m_AxisYField; }
			set {
				if (m_AxisYField == value) return;
				m_AxisYField = value;
				m_AxisYFormatter = CoreClient.GetFieldInfo(m_AxisYField.Symbol, "").Formatter;
			}
		}
		private FieldInfo m_AxisYField;

		public string AxisYCaption {
			get {
				return String.IsNullOrEmpty(this.AxisYField.Header) ? this.AxisYField.Symbol : this.AxisYField.Header.Replace("|", " ");
			}
		}

		public Formatter AxisYFormatter {
			get {
				if (m_AxisYFormatter == null) {
					m_AxisYFormatter = new Formatter("0.##");
				}
				return m_AxisYFormatter;
			}
		}
		private Formatter m_AxisYFormatter = null;

		public FieldInfo AxisY2Field {
			get { return m_AxisY2Field; }
			set {
				if (m_AxisY2Field == value) return;
				m_AxisY2Field = value;
				// The Y2 axis is optional, so a null field leaves the previous formatter in place
				// instead of looking one up.
				if (m_AxisY2Field != null) {
					m_AxisY2Formatter = CoreClient.GetFieldInfo(m_AxisY2Field.Symbol, "").Formatter;
				}
			}
		}
		private FieldInfo m_AxisY2Field;

		public string AxisY2Caption {
			get {
				return String.IsNullOrEmpty(this.AxisY2Field.Header) ? this.AxisY2Field.Symbol : this.AxisY2Field.Header.Replace("|", " ");
			}
		}

		public Formatter AxisY2Formatter {
			get {
				if (m_AxisY2Formatter == null) {
					m_AxisY2Formatter = new Formatter("0.##");
				}
				return m_AxisY2Formatter;
			}
		}
		private Formatter m_AxisY2Formatter;
		#endregion

		#region ItemInfoList-realted
		/// <summary>
		/// Raw rows exactly as the cluster delivered them; its instance is also the lock object for
		/// FilteredList and the bounds.
		/// </summary>
		private FieldGraphItemList m_ItemInfoList = new FieldGraphItemList();

		/// <summary>
		/// Returns a deep copy of the filtered points, not of the raw rows, so the caller can use
		/// it without holding the lock.
		/// </summary>
		public FieldGraphItemList GetItemInfoList() {
			FieldGraphItemList l;
			using (TimedLock.Lock(m_ItemInfoList)) {
				l = (FieldGraphItemList)this.FilteredList.Clone();
			}
			return l;
		}

		public int ItemsCount {
			get {
				int rv;
				using (TimedLock.Lock(m_ItemInfoList)) {
					rv = FilteredList.Count;

				}
				return rv;
			}
		}

		/// <summary>
		/// where we apply all the filtering/cleaning
		/// </summary>
		public FieldGraphItemList FilteredList { get; private set; }

		/// <summary>
		/// Empties only the raw rows; DoFilterValues then clears FilteredList and resets the bounds
		/// to NaN.
		/// </summary>
		public void ClearUpdates() {
			using (TimedLock.Lock(m_ItemInfoList)) {
				m_ItemInfoList.Clear();
			}
			DoFilterValues();
		}

		/// <summary>
		/// minimum/maximum from the cluster
		/// </summary>
		public double MinX { get { return m_MinX; } }
		private double m_MinX = double.NaN;
		/// <summary>
		/// minimum/maximum from the cluster
		/// </summary>
		public double MaxX { get { return m_MaxX; } }
		private double m_MaxX = double.NaN;

		/// <summary>
		/// minimum/maximum from the cluster
		/// </summary>
		public double MinY { get { return m_MinY; } }
		private double m_MinY = double.NaN;
		/// <summary>
		/// minimum/maximum from the cluster
		/// </summary>
		public double MaxY { get { return m_MaxY; } }
		private double m_MaxY = double.NaN;

		public int NaNOrZeroCount { get { return m_NaNOrZeroCount; } }
		private int m_NaNOrZeroCount = 0;

		/// <summary>
		/// a flag to do tons of more processing: send the X axis to logarithmic display
		/// </summary>
		public bool AxisXLogarithmicDisplay {
			get {
				return m_AxisXLogarithmicDisplay;
			}
			set {
				if (m_AxisXLogarithmicDisplay == value) return;
				m_AxisXLogarithmicDisplay = value;
				DoFilterValues();
			}
		}
		private bool m_AxisXLogarithmicDisplay = false;

		public FieldsGraphControl.PointDataFilter DataFilter {
			get { return m_DataFilter; }
			set {
				if (m_DataFilter == value) return;
				m_DataFilter = value;
				DoFilterValues();
			}
		}
		private FieldsGraphControl.PointDataFilter m_DataFilter = FieldsGraphControl.PointDataFilter.NullIsZero;

		/// <summary>
		/// Gives null past the end of FilteredList; a negative index is not checked here.
		/// </summary>
		public FieldsGraphItem GetIndexInfo(int index) {
			using (TimedLock.Lock(m_ItemInfoList)) {
				if (index >= this.FilteredList.Count) {
					return null;
				}
				return this.FilteredList[index];
			}
		}

		private bool IsNaNOrZero(double v) {
			if (v == 0) return true;
			if (Double.IsNaN(v)) return true;
			return false;
		}

		/// <summary>
		/// use your judgement to fill FilteredList based on the options
		/// available in this instance of the helper
		/// </summary>
		public void DoFilterValues() {
			// Bounds start as NaN so that the first kept point sets them, and they stay NaN when
			// no point survives.
			using (TimedLock.Lock(m_ItemInfoList)) {
				if (FilteredList != null) {
					FilteredList.Clear();
				} else {
					FilteredList = new FieldGraphItemList();
				}
				m_NaNOrZeroCount = 0;
				m_MinX = double.NaN;
				m_MaxX = double.NaN;
				m_MinY = double.NaN;
				m_MaxY = double.NaN;
				for (int index = 0; index < m_ItemInfoList.Count; ++index) {
					FieldsGraphItem info = m_ItemInfoList[index];
					// Placeholder rows whose column 0 has not arrived yet have a null Item and are
					// skipped.
					if (info == null || info.Item == null) continue;
					// Works on a clone so that zero substitution and log scaling never change the
					// raw row.
					info = (FieldsGraphItem)info.Clone();
					// The count covers every row with an Item, including rows the filter then
					// drops.
					bool isNaNorZero = IsNaNOrZero(info.XValue) || IsNaNOrZero(info.YValue);
					if (isNaNorZero) {
						m_NaNOrZeroCount++;
					}
					// NullIsZero falls to the default branch; NoNull drops NaN X or Y but keeps a
					// NaN Y2, which the later Y2 comparisons ignore because they are false for
					// NaN.
					switch (m_DataFilter) {
						case FieldsGraphControl.PointDataFilter.NoNull:
							if (Double.IsNaN(info.XValue)) continue;
							if (Double.IsNaN(info.YValue)) continue;
							break;
						case FieldsGraphControl.PointDataFilter.NoNullOrZero:
							if (isNaNorZero) continue;
							break;
						default: //all values remain but nulls become 0
							if (Double.IsNaN(info.XValue)) {
								info.XValue = 0;
							}
							if (Double.IsNaN(info.YValue)) {
								info.YValue = 0;
							}
							if (Double.IsNaN(info.Y2Value)) {
								info.Y2Value = 0;
							}
							break;
					}
					// Example: X = 1000 is stored as 3. Because the bounds are taken after this
					// step, MinX and MaxX are in log units.
					if (m_AxisXLogarithmicDisplay) {
						if (info.XValue > 0) {
							info.XValue = Math.Log10(info.XValue);
						} else {
							// Zero or negative X has no logarithm, so NoNullOrZero drops the
							// point, and every other filter puts it at 0.
							if (m_DataFilter == FieldsGraphControl.PointDataFilter.NoNullOrZero) {
								continue;
							} else {
								info.XValue = 0;
							}
						}
					}
					if (Double.IsNaN(m_MinX) || info.XValue < m_MinX) {
						m_MinX = info.XValue;
					}
					if (Double.IsNaN(m_MaxX) || info.XValue > m_MaxX) {
						m_MaxX = info.XValue;
					}
					if (Double.IsNaN(m_MinY) || info.YValue < m_MinY) {
						m_MinY = info.YValue;
					}
					if (Double.IsNaN(m_MaxY) || info.YValue > m_MaxY) {
						m_MaxY = info.YValue;
					}
					// Y2 widens the single Y range, so both series share one Y scale.
					if (info.Y2Value < m_MinY) {
						m_MinY = info.Y2Value;
					}
					if (info.Y2Value > m_MaxY) {
						m_MaxY = info.Y2Value;
					}
					this.FilteredList.Add(info);
				}
				// Sorts ascending by XValue through FieldsGraphItem.CompareTo.
				this.FilteredList.Sort();
			}
		}

		/// <summary>
		/// Grows the list with empty placeholders or trims it from the end, so the surviving rows
		/// keep their indices; the values in kept rows are not reset.
		/// </summary>
		public void SetItemsCount(int newCount) {
			using (TimedLock.Lock(m_ItemInfoList)) {
				int diff = newCount - m_ItemInfoList.Count;
				if (diff == 0) return;
				if (diff > 0) {
					for (int t = 0; t < diff; t++) {
						m_ItemInfoList.Add(new FieldsGraphItem(null));
					}
				} else {
					int ndiff = diff * -1;
					m_ItemInfoList.RemoveRange(m_ItemInfoList.Count - ndiff, ndiff); // we are working from the end of the collection backwards
				}
			}
		}

		/// <summary>
		/// Each cell addresses row r and column c: column 0 sets the item, and columns 1, 2 and 3
		/// set X, Y and Y2. Any other column throws, and so does a row past the resized list.
		/// </summary>
		public void SetUpdates(ClusterUpdates updates) {
			int newRowsCount = updates.RowsCount;
			SetItemsCount(newRowsCount);
			if (newRowsCount == 0) { DoFilterValues(); return; } //we are done here
			using (TimedLock.Lock(m_ItemInfoList)) {
				foreach (ClusterCellUpdate dataRow in updates.Cells) {
					// Cluster row r maps to list index r - 1; for example, row 1 fills
					// m_ItemInfoList[0].
					if (dataRow.RowIndex == 0) continue; // this is the "template" row

					int rfi = dataRow.RowIndex - 1;
					if (rfi >= m_ItemInfoList.Count) throw new AceException("too many rows");

					int cellInd = dataRow.ColumnIndex;
					FieldsGraphItem fri = m_ItemInfoList[rfi];
					if (dataRow.ColumnIndex == 0) {
						fri.Item = CoreClient.GetItemInfo(dataRow.Item.Symbol, "");
					} else if ((cellInd > 0) && (cellInd <= 3)) {
						double cellVal;
						// Text that does not parse becomes NaN, so the DataFilter treats it as a
						// null value.
						if (!double.TryParse(dataRow.Value, out cellVal)) cellVal = double.NaN;
						if (cellInd == 1) {
							fri.XValue = cellVal;
						} else if (cellInd == 2) {
							fri.YValue = cellVal;
						} else if (cellInd == 3) {
							fri.Y2Value = cellVal;
						}
					} else {
						throw new AceException("bad column index: {0}", dataRow.ColumnIndex);
					}
				}
			}
			DoFilterValues();
		}
		#endregion

		/// <summary>
		/// Only double, decimal and int count as numeric; a null field is false.
		/// </summary>
		public static bool IsNumericFieldType(FieldInfo field) {
			if (field == null) return false;
			return field.DataType == typeof(double) || field.DataType == typeof(decimal) || field.DataType == typeof(int);
		}

		public struct GraphLimit {
			public double MinValue;
			public double MaxValue;
			public GraphLimit(double min, double max) {
				this.MinValue = min;
				this.MaxValue = max;
			}
		}

		/// <summary>
		/// Tries each step size in ascending order and returns the first grid, starting at min
		/// rounded down to that step and spanning ticks_no steps, that covers [min, max]. Example:
		/// min 3, max 47, ticks_no 5 fails for steps up to 8 (0 + 5*8 = 40 &lt; 47) and succeeds at
		/// 10, giving [0, 50].
		/// </summary>
		public static GraphLimit GetGraphLimits(double min, double max, int ticks_no) {
			GraphLimit ret = new GraphLimit(min, max);
			double[] ticks_values = new double[] {
				0.001, 0.002, 0.0025, 0.004, 0.005, 0.0075, 
				0.01, 0.015, 0.02, 0.025, 0.05, 0.075, 0.1, 0.2, 0.25, 0.5, 1,
				1.5, 2, 2.5, 4, 5, 6, 8, 10, 15, 20, 25, 50, 60, 75, 100, 150, 
				500, 750, 1000, 1500, 2000, 3000, 4000, 5000, 5500, 6000, 8000, 
				10000, 20000, 30000, 40000, 50000, 80000, 
				100000, 200000, 300000, 400000, 500000, 800000,
				1000000, 2000000, 4000000, 5000000, 8000000, 
				10000000, 15000000, 20000000, 50000000, 80000000, 100000000 };
			for (int t = 0; t < ticks_values.GetLength(0); t++) {
				ret.MinValue = Math.Floor(min / ticks_values[t]) * ticks_values[t];
				ret.MaxValue = ret.MinValue + ticks_no * ticks_values[t];
				if (min >= ret.MinValue && max <= ret.MaxValue) {
					return ret;
				}
			}
			// When no step fits, the original bounds are returned, or 0 to 0 when min exceeds max.
			ret = new GraphLimit(min, max);
			if (min > max) {
				ret.MaxValue = 0;
				ret.MinValue = 0;
			}
			return ret;
		}

		private static Dictionary<double, string> m_NumToFmt = new Dictionary<double, string>();
		/// <summary>
		/// Fills the table once, lazily: '@' separates entries, and '!' separates a numeric
		/// threshold from its .NET format string. Entries whose threshold fails to parse are
		/// skipped.
		/// </summary>
		private static void InitNumToFmt() {
			if (m_NumToFmt.Count > 0) return;
			m_NumToFmt.Clear();
			string instr = @"1!#,#0.00;-#,#0.00@10!#,#0.0;-#,#0.0.@100000!#,#0.;-#,#0.@10000000!0,K;-0,K";
			foreach (var rawline in instr.Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries)) {
				var fields = rawline.Split(new char[] { '!' });
				double ldbl;
				if (fields.Length == 2 && double.TryParse(fields[0], out ldbl)) {
					m_NumToFmt.Add(ldbl, fields[1]);
				}
			}
		}

		/// <summary>
		/// Picks the format of the first threshold, in insertion order, that max does not exceed;
		/// for example, max 50 passes 1 and 10 and matches the third entry. Values above the last
		/// threshold use a format that scales by a million.
		/// </summary>
		public static string GetRecommendedFormat(double min, double max) {
			InitNumToFmt();
			double amax = Math.Abs(max);
			foreach (double treshold in m_NumToFmt.Keys) { //assumes consistent dictionary order
				if (max <= treshold) {
					return m_NumToFmt[treshold];
				}
			}
			return "0,,M;-0,,M";
		}

		/// <summary>
		/// Example: "graph", "A", ".png" gives "graph-A.png" before sanitizing, and "graph.png"
		/// when the prefix is empty. The bare file name is returned when no writable path comes
		/// back.
		/// </summary>
		public static string GetDefaultFileName(string baseName, string prefix, string ext) {
			string fn = baseName + ext;
			if (!String.IsNullOrEmpty(prefix)) {
				fn = String.Format("{0}-{1}{2}", baseName, prefix, ext);
			}
			fn = AceFile.GetValidFileName(fn);
			string path = AceFile.Instance.GetFilePathForWrite(null, fn);
			if (String.IsNullOrEmpty(path)) path = fn;
			return path;
		}

	#region IClusterUser Members
		/// <summary>
		/// in our case this cluster is mostly dummy
		/// while FieldsGraphItem provides the most important information
		/// </summary>
		public ClientCluster Cluster {
			get { return m_InnerCluster; }
			set {
				if (m_InnerCluster == value) return;
				// Registration changes are made under the core client's sync object, so swapping
				// clusters is atomic with respect to it.
				lock (this.CoreClient.SyncObject) {
					if (m_InnerCluster != null) {
						this.CoreClient.UnRegisterCluster(m_InnerCluster);
					}
					m_InnerCluster = value;
					if (m_InnerCluster != null) {
						// Only a cluster owned by this helper is registered; a foreign one is
						// stored but not registered, though it is still unregistered when
						// replaced.
						if (m_InnerCluster.Owner == this) {
							this.CoreClient.RegisterCluster(m_InnerCluster, false);
						}
					}
				}
			}
		}

		public void ClearCluster() {
			if (this.Cluster == null) return;
			// Parsing an empty definition empties the cluster without unregistering it.
			this.Cluster.Parse("");
		}

		/// <summary>
		/// Passes the updates on unchanged; this helper's own lists change only when SetUpdates is
		/// called.
		/// </summary>
		public void OnClusterUpdate(ClusterUpdates updates) {
			if (m_InnerClusterUser != null) {
				m_InnerClusterUser.OnInnerHelperClusterUpdate(updates);
			}
		}
		public void OnClusterItemsChanged() { }
		public void OnClusterError(string err) { }
		public void OnHierarchyChanged() { }
		public void OnClusterId(string clusterId) { }
		public void OnAccountName(string context) { }
		#endregion

		public void Dispose() {
			this.Cluster = null;
		}
	}

	[System.Diagnostics.DebuggerDisplay("{Item} = [{XValue},{YValue}]")]
	public class FieldsGraphItem : IComparable, ICloneable {
		public ItemInfo Item;
		public double XValue;
		public double YValue;
		public double Y2Value;
		public FieldsGraphItem(ItemInfo item) {
			this.Item = item;
		}
		#region IComparable Members
		/// <summary>
		/// Orders by XValue alone, so NaN values compare equal to anything; null or another type
		/// ranks this item higher.
		/// </summary>
		public virtual int CompareTo(object obj) {
			if (obj == null) return 1;
			if (!(obj is FieldsGraphItem)) return 1;
			FieldsGraphItem fi = obj as FieldsGraphItem;
			if (this.XValue > fi.XValue) return 1;
			if (this.XValue < fi.XValue) return -1;
			return 0;
		}
		#endregion

		#region ICloneable Members
		public virtual object Clone() {
			// The copy shares the same ItemInfo reference, and only the three numbers are copied.
			return new FieldsGraphItem(this.Item) { XValue = this.XValue, YValue = this.YValue, Y2Value = this.Y2Value };
		}
		#endregion
	}

	[System.Serializable]
	public class FieldGraphItemList : List<FieldsGraphItem>, ICloneable {

		#region ICloneable Members

		/// <summary>
		/// Clones each item, so editing the copy's values leaves the source list untouched.
		/// </summary>
		public object Clone() {
			FieldGraphItemList rv = new FieldGraphItemList();
			for (int i = 0; i < this.Count; i++) {
				rv.Add((FieldsGraphItem)this[i].Clone());
			}
			return rv;
		}

		#endregion ICloneable Members
	}

	#endregion FieldGraphHelper
}
