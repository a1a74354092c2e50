namespace Aoc.FinMath.BScalc
{
	/// <summary>Black-Scholes (Garman-Kohlhagen: the base currency's interest as the carry) for one option.
	/// Init(underlying price, strike, interest, days to expiry, base currency interest, multiplier); rates and sigma
	/// are annual fractions (0.05, 0.2), a year 365 days. Prices are per unit times the multiplier; Greeks too:
	/// vega and rho per 1 point of sigma / interest (0.01), theta per day, omega the elasticity (delta * S / price).</summary>
	public class BSComputations
	{
		double m_S, m_K, m_R, m_Q, m_T, m_Mult = 1;

		public void Init(double stkprice, double strike, double interest, double days, double baseCurrInterest, double mult)
		{
			m_S = stkprice; m_K = strike; m_R = interest; m_T = days / 365.0; m_Q = baseCurrInterest; m_Mult = mult == 0 ? 1 : mult;
		}

		public double CalcBSPrice(bool iscall, double sigma)
		{
			double d, o, g, v, t, r;
			return CalcBSPrice(iscall, sigma, out d, out o, out g, out v, out t, out r);
		}

		public double CalcBSPrice(bool iscall, double sigma, out double delta, out double omega, out double gamma, out double vega, out double theta, out double rho)
		{
			double S = m_S, K = m_K, T = m_T, dq = System.Math.Exp(-m_Q * T), dr = System.Math.Exp(-m_R * T), price;
			if (T <= 0 || sigma <= 0 || S <= 0 || K <= 0)
			{
				// At expiry (or with no volatility) the option is worth its discounted intrinsic value.
				double fwd = S * dq - K * dr;
				price = System.Math.Max(0, iscall ? fwd : -fwd);
				delta = price > 0 ? (iscall ? dq : -dq) : 0;
				gamma = vega = theta = rho = 0;
			}
			else
			{
				double sq = sigma * System.Math.Sqrt(T);
				double d1 = (System.Math.Log(S / K) + (m_R - m_Q + sigma * sigma / 2) * T) / sq, d2 = d1 - sq;
				double nd1 = System.Math.Exp(-d1 * d1 / 2) / System.Math.Sqrt(2 * System.Math.PI);
				double decay = -S * dq * nd1 * sigma / (2 * System.Math.Sqrt(T));
				gamma = dq * nd1 / (S * sq);
				vega = S * dq * nd1 * System.Math.Sqrt(T) / 100;
				if (iscall)
				{
					price = S * dq * N(d1) - K * dr * N(d2);
					delta = dq * N(d1);
					theta = (decay - m_R * K * dr * N(d2) + m_Q * S * dq * N(d1)) / 365;
					rho = K * T * dr * N(d2) / 100;
				}
				else
				{
					price = K * dr * N(-d2) - S * dq * N(-d1);
					delta = dq * (N(d1) - 1);
					theta = (decay + m_R * K * dr * N(-d2) - m_Q * S * dq * N(-d1)) / 365;
					rho = -K * T * dr * N(-d2) / 100;
				}
			}
			omega = price > 0 ? delta * S / price : 0;
			price *= m_Mult; delta *= m_Mult; gamma *= m_Mult; vega *= m_Mult; theta *= m_Mult; rho *= m_Mult;
			return price;
		}

		/// <summary>The standard normal distribution (Abramowitz and Stegun 26.2.17, error below 7.5e-8).</summary>
		public static double N(double x)
		{
			double t = 1 / (1 + 0.2316419 * System.Math.Abs(x));
			double p = System.Math.Exp(-x * x / 2) / System.Math.Sqrt(2 * System.Math.PI)
				* t * (0.319381530 + t * (-0.356563782 + t * (1.781477937 + t * (-1.821255978 + t * 1.330274429))));
			return x >= 0 ? 1 - p : p;
		}
	}
}
