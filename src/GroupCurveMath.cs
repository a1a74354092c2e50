/*
 * Holds a trade-based curve model and a historical curve model under one group code. It chooses
 * which model to use from the selected period and turns that model's logarithmic formula, plus the
 * displayed trade points, into X-ordered point lists for charting. Setting Period or YieldKind
 * pushes the value down to whichever models are held. Assigning a model re-wires its DataChanged
 * handler, so any change in a held model re-raises this object's DataChanged. CurvePoints changes
 * only when CalculatePoints runs. CurveMathCollection clones groups one by one, and the point
 * classes order themselves by X alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Aoc.Core;
using Aoc.Core.Curve;

using Solvelin.Ace;

using Aoc.CoreClient;

namespace Solvelin.Ace.UI
{
  public class GroupCurveMath : MziObjectNoId
  {
    /// <summary>
    /// While true, Caption follows the held models' captions through TrySetDefaultCaption; setting
    /// Caption clears it, and nothing shown sets it back.
    /// </summary>
    private bool m_AutoCaption = true;
    private string m_Caption = string.Empty;
    private long m_GroupCode = 0;
    private string m_Period = string.Empty;
    private bool m_SuspendCalculation;
    /// <summary>
    /// Numeric string taken from the shared static counter, reissued whenever GroupCode changes,
    /// and used as the Id of the lists built here.
    /// </summary>
    private string m_MathId;
    private CurveYieldKind m_YieldKind;

    public GroupCurveMath()
    {
      m_GroupCode = 0;
      CreateId();
    }

    public GroupCurveMath(long gcode)
    {
      m_GroupCode = gcode;
      CreateId();
    }
 
    public event System.EventHandler DataChanged;

    /// <summary>
    /// Mirrors the flag onto both models; the TradeMath and HistMath setters also copy it onto any
    /// newly assigned model.
    /// </summary>
    public bool SuspendCalculation
    {
      get
      {
        return m_SuspendCalculation;
      }
      set
      {
        m_SuspendCalculation = value;
        if (m_TradeMath != null) m_TradeMath.SuspendCalculation = m_SuspendCalculation;
        if(m_HistMath!=null)m_HistMath.SuspendCalculation = m_SuspendCalculation;
      }
    }


    [Saveable]
    public long GroupCode
    {
      get
      {
        return m_GroupCode;
      }
      set
      {
        m_GroupCode = value;
        // A new MathId is issued, so point lists built earlier keep the old id.
        CreateId();
      }
    }

    public string MathId
    {
      get { return m_MathId; }
    }

    [Saveable]
    public override string Caption
    {
      get
      {
        // An unset caption falls back to the group code, e.g. code 123 gives "123".
        if (string.IsNullOrEmpty(m_Caption))
        {
          return m_GroupCode.ToString();
        }
        return m_Caption;
      }
      set
      {
        m_Caption = value;
        m_AutoCaption = false;
      }
    }

    [Saveable]
    public string Period
    {
      get
      {
        return m_Period;
      }
      set
      {
        // An unchanged value returns early, so nothing is pushed to HistMath and no DataChanged is
        // raised.
        if (m_Period == value) return;

        m_Period = value;
        UpdatedCurveMathPeriod(m_Period);
      }
    }


    [Saveable]
    public CurveYieldKind YieldKind
    {
      get
      {
        return m_YieldKind;
      }
      set
      {
        if (m_YieldKind == value) return;

        m_YieldKind = value;
        UpdatedCurveMathYield(m_YieldKind);
      }
    }

    /// <summary>
    /// Requires a TradeMath. Starts from the formula minimum and lowers it to TradePoints[0] when
    /// points are shown and that X is smaller, e.g. min 1.5 and first point 0.8 give 0.8.
    /// </summary>
    public double FirstValue
    {
      get
      {
        double _FirstValue = TradeMath.CurveFormula.MinValue;
        if (TradeMath.DisplayTradePoints && TradeMath.TradePoints.Count > 0)
        {
          if (TradeMath.TradePoints[0].XValue < _FirstValue)
          {
            _FirstValue = TradeMath.TradePoints[0].XValue;
          }
        }
        return _FirstValue;
      }
    }

    public double LastValue
    {
      get
      {
        // Mirror of FirstValue: the formula maximum, raised to the X of the last trade point when
        // that is larger.
        double _LastValue = TradeMath.CurveFormula.MaxValue;
        if (TradeMath.DisplayTradePoints)
        {
          int _dateCount = TradeMath.TradePoints.Count - 1;
          if (TradeMath.TradePoints.Count > 0)
          {
            if (TradeMath.TradePoints[_dateCount].XValue > _LastValue)
            {
              _LastValue = TradeMath.TradePoints[_dateCount].XValue;
            }
          }
        }
        return _LastValue;
      }
    }

    public ICurveMath CurveMath
    {
      get
      {
        // The trade model serves only the yield-curve graph period; any other period uses the
        // historical model, which may be null.
        if (m_Period == CurveDataManager.YieldCurveGraph) return m_TradeMath;

        return m_HistMath;
      }
    }

    private TradeCurveMath m_TradeMath;

    [Saveable]
    [SaveAsElement]
    public TradeCurveMath TradeMath
    {
      get
      {
        return m_TradeMath;
      }
      set
      {
        if (m_TradeMath == value) return;

        // Detaches the old model's handlers and clears its Cluster before the swap, so it no
        // longer raises events into this group.
        if (m_TradeMath != null)
        {
          m_TradeMath.DataChanged -= new System.EventHandler(MathDataChanged);
          m_TradeMath.CaptionChanged -= new System.EventHandler(TradeMathCaptionChanged);
          m_TradeMath.Cluster = null;
        }
        m_TradeMath = value;

        // For the yield-curve period, or with no HistMath, this call already raises DataChanged,
        // so one assignment can raise it twice.
        UpdatedCurveMathPeriod(m_Period);
        UpdatedCurveMathYield(m_YieldKind);
        TrySetDefaultCaption();
        if (m_TradeMath != null)
        {
          m_TradeMath.SuspendCalculation = SuspendCalculation;
          m_TradeMath.DataChanged += new System.EventHandler(MathDataChanged);
          m_TradeMath.CaptionChanged += new System.EventHandler(TradeMathCaptionChanged);
          // The new model is recalculated at once; the event at the end fires even when the model
          // is set to null.
          m_TradeMath.CalculateCurv();
        }
        OnDataChanged();
      }
    }

    private HistCurveMath m_HistMath;

    [Saveable]
    [SaveAsElement]
    public HistCurveMath HistMath
    {
      get { return m_HistMath; }
      set
      {
        if (m_HistMath == value) return;

        if (m_HistMath != null)
        {
          m_HistMath.DataChanged -= new System.EventHandler(MathDataChanged);
        }

        m_HistMath = value;

        // Period, yield and caption are pushed only to a non-null model; a null assignment only
        // detaches the old one and raises DataChanged.
        if (m_HistMath != null)
        {
          m_HistMath.SuspendCalculation = SuspendCalculation;
          UpdatedCurveMathPeriod(m_Period);
          UpdatedCurveMathYield(m_YieldKind);
          TrySetDefaultCaption();
          m_HistMath.DataChanged += new EventHandler(MathDataChanged);
        }
        
        OnDataChanged();
      }
    }

    private List<CurvePointList> m_CurvePoints = new List<CurvePointList>();

    public List<CurvePointList> CurvePoints
    {
      get
      {
        return m_CurvePoints;
      }
    }
    
    private void CreateId()
    {
      // The first instance created gets "1". The constructor and the GroupCode setter each consume
      // a number.
      m_GroupIdCounter++;
      m_MathId = m_GroupIdCounter.ToString();
    }

    private static long m_GroupIdCounter = 0L;

    private bool IsHistPeriod(string period)
    {
      return period != CurveDataManager.YieldCurveGraph;
    }

    private void UpdatedCurveMathPeriod(string period)
    {
      
      // Only a historical period with a HistMath present is forwarded; otherwise this just raises
      // DataChanged.
      if ( IsHistPeriod(period) && m_HistMath != null)
      {
        m_HistMath.Period = period;
      }
      else
      {
        OnDataChanged();
      }
    }

    private void UpdatedCurveMathYield(CurveYieldKind yield)
    {

      // Yield kind goes to both models, whatever the current period.
      if (m_TradeMath != null) m_TradeMath.YieldKind = yield;
      if (m_HistMath != null) m_HistMath.YieldKind = yield;
    }

    private void TrySetDefaultCaption()
    {
      if (!m_AutoCaption) return;
      // TradeMath is applied last, so its caption wins when both models exist.
      if (m_HistMath != null) m_Caption = m_HistMath.Caption;
      if (m_TradeMath != null) m_Caption = m_TradeMath.Caption;
    }

    private void MathDataChanged(object sender, System.EventArgs e)
    {
      OnDataChanged();
    }

    private void TradeMathCaptionChanged(object sender, System.EventArgs e)
    {
      // Only the trade model's caption changes are followed; the historical caption is read only
      // when that model is assigned.
      TrySetDefaultCaption();
    }

    private void OnDataChanged()
    {
      if (DataChanged != null) DataChanged(this, System.EventArgs.Empty);
    }

    public override string ToString()
    {
      // Also used as the caption of the calculated curve list.
      return string.Format("{0}: {1}", Caption, CurveDataManager.Instance.PeriodToHebrew(Period));
    }

    public void CalculatePoints()
    {
      // Rebuilt from scratch: the calculated curve first, then the trade points, with empty lists
      // skipped, so CurvePoints ends up holding zero, one or two lists.
      m_CurvePoints.Clear();

      
      CurvePointList _tradePoints=GetTradePoints();
      CurvePointList _curvePoints=GetCalculatedCurvePoints(_tradePoints);

      if (_curvePoints.Count > 0) m_CurvePoints.Add(_curvePoints);
      

      if (_tradePoints.Count > 0)m_CurvePoints.Add(_tradePoints);
    }

    private CurvePointList GetCalculatedCurvePoints(CurvePointList tradePoints)
    {
      // Builds a set of X values from the trade points and a 0.1 grid, then evaluates y = aCurv +
      // bCurv·ln(x) at each one.
      CurvePointList _result = new CurvePointList(MathId);
      if (CurveMath == null) return _result;

      // The set keeps X values unique; duplicates are dropped only on exact double equality.
      Set<double> tmpList = new Set<double>();
      double min = CurveMath.CurveFormula.MinValue;
      // The upper bound is the formula maximum of CurveMath, widened right when the last shown
      // trade point lies further.
      double max = CurveMath.CurveFormula.MaxValue;
      if (tradePoints.Count > 0 && tradePoints[tradePoints.Count - 1].XValue > max) max = tradePoints[tradePoints.Count - 1].XValue;

      // Creates point colection (tmpList)
      for (int k = 0; k < tradePoints.Count; k++)
      {
        double d = tradePoints[k].XValue;
        // Trade X values below the formula minimum are dropped. Values above the maximum are kept,
        // because max was already widened to reach them.
        if (d >= min && !tmpList.Contains(d))
        {
          tmpList.Add(d);
        }
      }

      double step = 0.1;
      // When both bounds are zero, the grid runs from 0 to 20.
      if (min == 0 && max == 0) max = 20;

      // The upper limit is max + step, so the grid can pass max by up to one step, e.g. min 0 and
      // max 1 give about 0, 0.1, …, 1.1. Repeated adding makes the grid values inexact decimals.
      for (double d = min; d <= max + step; d = d + step)
      {
        if (d >= min)
          if (!tmpList.Contains(d)) tmpList.Add(d);
      }

      foreach (double t in tmpList)
      {
        double _y = (double)t; 
        double y = double.NaN;

        // The log is defined only for x > 0, so grid points at or below zero keep a NaN y. For
        // example, aCurv 2, bCurv 0.5 and x = e give 2.5.
        if (_y > 0) y = CurveMath.CurveFormula.aCurv + (Math.Log(_y) * CurveMath.CurveFormula.bCurv);

        _result.Add(new CurvePoint(_y, y));
      }

      // Set order is not relied on; the list is sorted by X through CurvePoint.CompareTo.
      _result.Sort();
      _result.Caption = ToString();

      return _result;
    }

    public CurvePointList GetTradePoints()
    {
      // The id is MathId with a trailing underscore, which keeps it apart from the calculated
      // curve's id. An empty list is returned when there is no trade model or its points are
      // hidden.
      CurvePointList _result = new CurvePointList(MathId + "_");

      if (TradeMath == null) return _result;

      if (!TradeMath.DisplayTradePoints) return _result;

      for (int i = 0; i < TradeMath.TradePoints.Count; i++)
      {
        double x = TradeMath.TradePoints[i].XValue;
        double y = TradeMath.TradePoints[i].Yield;

        TradeCurvePoint _tradeCurvePoint = new TradeCurvePoint(x, y);
        _tradeCurvePoint.ItemName = TradeMath.TradePoints[i].Name;
        _tradeCurvePoint.Item = TradeMath.TradePoints[i].Item;
        _result.Add(_tradeCurvePoint);
      }
      _result.Sort();
      // The caption is the group caption plus a fixed Hebrew suffix.
      _result.Caption = Caption + ": שערי מסחר";


      return _result;
    }

    public override object Clone()
    {
      GroupCurveMath clone = new GroupCurveMath(this.GroupCode);
      // Calculation is suspended while models are attached, then restored to the source's setting
      // before the explicit recalculations below.
      clone.SuspendCalculation = true;
      
      // Setting Caption explicitly turns off the clone's auto caption, even when the source still
      // had it on.
      clone.Caption = Caption;
      clone.Period = Period;
      clone.YieldKind = YieldKind;
      if (TradeMath != null) clone.TradeMath = TradeMath.Clone() as TradeCurveMath;
      // HistMath is assigned by reference, so the source and the clone share one historical model
      // and both subscribe to its DataChanged; only TradeMath is cloned.
      if (HistMath != null) clone.HistMath = HistMath;

      clone.SuspendCalculation = SuspendCalculation;

      if (clone.TradeMath != null) clone.TradeMath.CalculateCurv();
      if (clone.HistMath != null) clone.HistMath.GetCurve();

      clone.CalculatePoints();

      return clone;
    }

    public void UnRegisterCluster()
    {
      // Only the trade model takes part in a cluster.
      if (m_TradeMath != null) m_TradeMath.UnRegisterCluster();
    }
  }

  [AceObjectImage("Solvelin.Ace.UI.Resources.propertiesCurve.png;Mzi")]
  [SaveAsElement()]
  public class CurveMathCollection : AceCollection<GroupCurveMath>
  {
    #region AceObject Members
    public override AceCollection<GroupCurveMath> Clone()
    {
      // Each group is copied through GroupCurveMath.Clone, which also recalculates the copy's
      // points.
      CurveMathCollection res = new CurveMathCollection();
      for (int i = 0; i < Count; i++)
      {
        res.Add(this[i].Clone() as GroupCurveMath);
      }
      return res;
    }
    #endregion
  }

  [System.Diagnostics.DebuggerDisplay("({XValue},{YValue})")]
    public class CurvePoint : IComparable, ICloneable
    {
        private double m_XValue =double.NaN ;
        private double m_YValue = double.NaN;
        public  CurvePoint(double x,double y)
        {
            XValue = x;
            YValue = y;
        }

        public double XValue
        {
            get { return m_XValue ; }
            set 
            {
                m_XValue = value;
            }
            
        }

        public double YValue
        {
          get { return m_YValue ; }
            set
            {
              m_YValue = value;
            }
        }

        /// <summary>
        /// Orders by X only: equal X returns 0 whatever the Y values, and null or a non-CurvePoint
        /// argument sorts before this point.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)    { return 1;}
            if (!(obj is CurvePoint)){return 1;}

            CurvePoint cp = obj as CurvePoint;
        
            if (this.XValue > cp.XValue)return 1;

            else if (this.XValue < cp.XValue ) return -1;
          
            else return 0;
           
        }

        public object Clone()
        {
          
            return new CurvePoint(this.XValue, this.YValue);
        }
    }

  [System.Diagnostics.DebuggerDisplay("{Caption}, Count {Count}")]
  public class CurvePointList:List<CurvePoint>
  {
    public CurvePointList(string id)
    {
      m_Id = id;
    }

    public CurvePointList(string id,string caption)
      : this(id)
    {
      m_Caption = caption;
    }

    string m_Caption;
    public string Caption
    {
      get { return m_Caption; }
      set { m_Caption = value; }
    }

    string m_Id;
    public string Id
    {
      get { return m_Id; }
    }
    
  }

  /// <summary>
  /// Adds the traded item and its name to a point, so a trade point can be traced back to what it
  /// came from.
  /// </summary>
  public class TradeCurvePoint : CurvePoint
  {
    public TradeCurvePoint(double x, double y)
      : base(x, y)
    { }

    public string ItemName { get; set; }

    public Item Item { get; set; }
  }

}
