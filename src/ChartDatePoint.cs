/*
 * Holds one chart location as a price rate paired with a date; the parameterless constructor
 * starts at a zero rate on DateTime.MinValue, and SetValue overwrites both values in one call.
 */
using System;

namespace Solvelin.Ace.UI
{
    public class ChartDatePoint
    {
        private double m_Rate;
        private DateTime m_Date;

        public ChartDatePoint()
        {
            m_Rate = 0;
            m_Date = DateTime.MinValue;
        }

        public ChartDatePoint(DateTime dt, double rate)
        {
            m_Rate = rate;
            m_Date = dt;
        }

        public double Rate
        {
            get { return m_Rate; }
            set { m_Rate = value; }
        }

        public DateTime Date
        {
            get { return m_Date; }
            set { m_Date = value; }
        }

        public void SetValue(DateTime dt, double rate)
        {
            m_Rate = rate;
            m_Date = dt;
        }
    }
}
