using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Aoc.FinMath.Bond
{
	/// <summary>Where a group's curve comes from: today's trades, or the prices of a past date.</summary>
	public enum CurveMathKind { Trade, Historical }

	/// <summary>The volume that weighs each bond in the curve fit (menu captions in Description).</summary>
	public enum CurveVolumeKind
	{
		[Description("מחזור כמות")] Nominal,
		[Description("מחזור כספי")] Turnover,
		[Description("ללא שקלול")] None
	}

	/// <summary>A bond group of the curve definitions: its code, caption, cluster and the past dates it offers.</summary>
	public class CurveGroupCluster
	{
		public long Code { get; set; }
		public string Caption { get; set; }
		/// <summary>The rows part of a query: "FROM &lt;lists&gt; [WHERE ...]".</summary>
		public string ClusterString { get; set; }
	}

	public class CurveGroup : CurveGroupCluster
	{
		/// <summary>Fixed past periods ("1W", "1M", "3M", "1Y").</summary>
		public List<string> FixedPeriodList { get; } = new List<string>();
		/// <summary>The range of dates a historical curve can be drawn for.</summary>
		public DateTime FirstDate { get; set; }
		public DateTime LastDate { get; set; }
	}

	/// <summary>Nelson-Siegel parameters (yields in percent, tau in years).</summary>
	public class NSParms
	{
		public double tau = double.NaN, beta0, beta1, beta2;

		/// <summary>The zero-coupon yield at a time (years), in percent.</summary>
		public double zcYield(double time)
		{
			if (time <= 0) return beta0 + beta1;
			double x = tau > 0 ? time / tau : time, e = System.Math.Exp(-x);
			return beta0 + beta1 * (1 - e) / x + beta2 * ((1 - e) / x - e);
		}

		/// <summary>The growth of 1 over the time at the continuous zero rate, exp(y·t); d^(1/t)-1 is the annual rate.</summary>
		public double zcDiscount(double time)
		{
			return double.IsNaN(tau) ? double.NaN : System.Math.Exp(zcYield(time) / 100 * time);
		}
	}
}
