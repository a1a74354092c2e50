/*
 * Prices options and futures under shifted market scenarios, all through one shared
 * BSComputations. Each pricing call runs Init on it and then CalcBSPrice, so that pair must stay
 * in that order, and the object keeps the last call's inputs. A future is valued as a call minus a
 * put at the same strike. CalcScenario maps a scenario number from 1 to 45 to a move in price and
 * volatility and prices it through CalcBSPrice.
 */
using Aoc.FinMath;
using Aoc.FinMath.BScalc;

namespace Solvelin.Ace.UI
{
	public class MarginsComputations
	{
		private static int m_ScenariosCount = 45;

		BSComputations m_BSMC = new BSComputations();
		
		public static int ScenariosCount
		{
			get { return m_ScenariosCount; }
		}

		public double CalcBSPrice(double baseChange, double sigmaChange, double sigamp, double idxamp, 
			double strike, double days, double stkprice, double mult, bool iscall, double sigma, double interest, 
			double baseCurrInterest, bool isFuture)
		{
			// The shift is a percent of the price: stkprice 1000, baseChange 0.3 and idxamp 10
			// give 1000 + 1000*0.3*10/100 = 1030. In the same way, sigma 0.2 with sigmaChange 1
			// and sigamp 5 gives 0.25.
			double newStockPrice = stkprice + stkprice*baseChange*idxamp/100.0;
			double newSigma = sigma + sigmaChange*sigamp/100.0;
			if (isFuture)
			{
				m_BSMC.Init(newStockPrice, strike, interest, days, baseCurrInterest, mult);
				double cPrice = m_BSMC.CalcBSPrice(true, newSigma);
				double pPrice = m_BSMC.CalcBSPrice(false, newSigma);
				return cPrice - pPrice;
			}
			m_BSMC.Init(newStockPrice, strike, interest, days, baseCurrInterest, mult);
			double price = m_BSMC.CalcBSPrice(iscall, newSigma);
			return price ;
		}

		public double CalcBSPriceAndGreeks(double baseChange, double sigmaChange,double sigamp, 
							double idxamp, double strike, double days, double stkprice, double mult, bool iscall, 
							double sigma, double interest, double baseCurrInterest, bool isFuture, 
							out double delta, out double theta, out double omega, 
							out double gamma, out double vega, out double rho)
		{
			double newStockPrice = stkprice + stkprice*baseChange*idxamp/100.0;
			double newSigma = sigma + sigmaChange*sigamp/100.0;
			if (isFuture)
			{
				m_BSMC.Init(newStockPrice, strike, interest, days, baseCurrInterest, mult);
				double cdelta, comega, cgamma, cvega, ctheta, crho;
				double cPrice = m_BSMC.CalcBSPrice(true, newSigma, out cdelta, out comega, out cgamma,
					out cvega, out ctheta, out crho);
				double pdelta, pomega, pgamma, pvega, ptheta, prho;
				double pPrice = m_BSMC.CalcBSPrice(false, newSigma, out pdelta, out pomega, out pgamma,
					out pvega, out ptheta, out prho);
				delta = cdelta - pdelta;
				// For a future omega is set to 0, and each other greek is the call's value minus
				// the put's.
				omega = 0;
				gamma = cgamma - pgamma;
				vega = cvega - pvega;
				theta = ctheta - ptheta;
				rho = crho - prho;
				return cPrice - pPrice;
			}
			m_BSMC.Init(newStockPrice, strike, interest, days, baseCurrInterest, mult);
			double price = m_BSMC.CalcBSPrice(iscall, newSigma,
					out delta, out omega, out gamma, out vega, out theta, out rho);
			return price;
		}

		private double CalcScenario45(bool isFuture, double mult, bool iscall, double strike, double days,
			double stkprice, double sigma, double interest, double baseCurrInterest)
		{
			if (isFuture)
			{
				// Call
				m_BSMC.Init(stkprice, strike, interest, days, baseCurrInterest, mult);
				double resultC = m_BSMC.CalcBSPrice(true, sigma);

				// Put
				double resultP = m_BSMC.CalcBSPrice(false, sigma);
				return resultC - resultP;
			}
			// Call or Put
			m_BSMC.Init(stkprice, strike, interest, days, baseCurrInterest, mult);
			double result = m_BSMC.CalcBSPrice(iscall, sigma);
			return result;
		}

		public double CalcScenario(int scenarioNumber, double sigamp, double idxamp,
			double strike, double days, double stkprice, double mult, bool iscall, 
			double sigma, double interest, double baseCurrInterest, bool isFuture,
			double scenarioMult)
		{
			// Numbers outside 1..45 give 0. Scenario 45 prices the unshifted market at the given
			// sigma and, unlike the others, is not multiplied by scenarioMult.
			if (scenarioNumber < 1 || scenarioNumber > ScenariosCount)
				return 0;
			if (scenarioNumber == 45) {
				return CalcScenario45(isFuture, mult, iscall, strike,
					days, stkprice, sigma, interest, baseCurrInterest);
			}
			// Integer division groups the numbers in fours: 3 to 6 move by 0.1, 7 to 10 by 0.2,
			// and so on up to 39 to 42 by 1.0, while 1 and 2 have no move. The sign test makes the
			// last two of each four negative, so 3 and 4 give +0.1 and 5 and 6 give -0.1.
			double idxChange = 0.1 * ((scenarioNumber + 1) / 4);
			if ((scenarioNumber - 3) % 4 > 1)
				idxChange = -idxChange;

			// Odd numbers raise sigma by sigamp/100 and even numbers lower it by the same amount.
			double sigmaChange = scenarioNumber % 2 == 1 ? 1 : -1;

			// Scenarios 43 and 44 move by +2 and -2, with sigma doubled and no further volatility
			// shift.
			if (scenarioNumber == 43) {
				idxChange = 2;
				sigmaChange = 0;
				sigma = sigma * 2;
			}

			if (scenarioNumber == 44) {
				idxChange = -2;
				sigmaChange = 0;
				sigma = sigma * 2;
			}

			double res = scenarioMult * CalcBSPrice(idxChange, sigmaChange, sigamp, idxamp,
								strike, days, stkprice, mult, iscall, sigma, interest, baseCurrInterest, isFuture);
			return res;
		}

	}
}
