using System;
using Aoc.FinMath.Bond;

namespace Solvelin.Ace.UI
{
	/// <summary>The yield-curve settings shared by the curve controls: the volume field of each volume kind.</summary>
	public class AceCurveMathManager
	{
		static AceCurveMathManager s_Instance;
		public static AceCurveMathManager Instance { get { return s_Instance ?? (s_Instance = new AceCurveMathManager()); } }

		/// <summary>Raised when the curve definitions change (the controls then reopen their groups' clusters).</summary>
		public event EventHandler DataChanged;

		public string VolumeKindToField(CurveVolumeKind kind)
		{
			return kind == CurveVolumeKind.Nominal ? "Volume" : kind == CurveVolumeKind.Turnover ? "value" : "";
		}

		public CurveVolumeKind FieldToVolumeKind(string field)
		{
			if (string.Equals(field, "Volume", StringComparison.OrdinalIgnoreCase)) return CurveVolumeKind.Nominal;
			return string.Equals(field, "value", StringComparison.OrdinalIgnoreCase) ? CurveVolumeKind.Turnover : CurveVolumeKind.None;
		}
	}
}
