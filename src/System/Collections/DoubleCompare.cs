/*
 * Comparers used to find an extreme value in an array of doubles. DoubleCompare orders two values
 * numerically. MaxDoubleCompare returns 1 only when x is larger, and MinDoubleCompare only when x
 * is smaller, otherwise 0. This lets them serve as a "replace the current best" test.
 * DoubleArrayComparer starts from the first value it does not ignore, then scans the rest with
 * such a test.
 */
using System;
using System.Collections;

namespace System.Collections
{
    public class DoubleCompare : IComparer
    {
        public int Compare(object x, object y)
        {
            double d1 = Convert.ToDouble(x);
            double d2 = Convert.ToDouble(y);
            if (d1 < d2)
                return -1;
            if (d1 > d2)
                return 1;
            return 0;
        }
    }

    public class MaxDoubleCompare : IComparer
    {
        public int Compare(object x, object y)
        {
            DoubleCompare compare = new DoubleCompare();
            if (compare.Compare(x, y) > 0)
                return 1;
            return 0;
        }
    }

    public class MinDoubleCompare : IComparer
    {
        public int Compare(object x, object y)
        {
            DoubleCompare compare = new DoubleCompare();
            if (compare.Compare(x, y) < 0)
                return 1;
            return 0;
        }
    }

    public class DoubleArrayComparer
    {
        private double m_Value;
        private int m_Index;
        /// <summary>
        /// Never assigned in the constructor, so it starts at the field default of 0.
        /// </summary>
        private double m_IgnoredValue;

        public DoubleArrayComparer()
        {
            m_Value = double.NaN;
            m_Index = -1;
        }

        public double IgnoredValue
        {
            get { return m_IgnoredValue; }
            set { m_IgnoredValue = value; }
        }

        public double Value
        {
            get { return m_Value; }
        }

        public int Index
        {
            get { return m_Index; }
        }

        /// <summary>
        /// NaN is always ignored. With IgnoredValue at its default of 0, zero entries are skipped
        /// as well unless IgnoredValue is set to NaN.
        /// </summary>
        private bool IsIgnored(double val)
        {
            if (double.IsNaN(m_IgnoredValue))
                return double.IsNaN(val);

            return (double.IsNaN(val) || val == m_IgnoredValue);
        }

        private int GetFirstValidValueIndex(double[] array)
        {
            if (array != null)
            {
                for (int i = 0; i < array.GetLongLength(0); i++)
                {
                    if (!IsIgnored(array[i]))
                        return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns false for a null array or one with no usable value. Only a strictly better value
        /// replaces the current one, so the first occurrence of the extreme wins. With a max
        /// comparer, [NaN, 2, 5, 5, 3] starts at index 1 (value 2), moves to index 2 (value 5), and
        /// ignores the later 5, ending with Index 2 and Value 5.
        /// </summary>
        public bool Compare(double[] array, IComparer comparer)
        {
            m_Index = GetFirstValidValueIndex(array);
            if (m_Index < 0)
                return false;

            m_Value = array[m_Index];
            if (array.GetLength(0) == 1)
                return true;

            for (int i = m_Index + 1; i < array.GetLength(0); i++)
            {
                if (!IsIgnored(array[i]) && comparer.Compare(array[i], m_Value) > 0)
                {
                    m_Value = array[i];
                    m_Index = i;
                }
            }

            return true;
        }
    }
}
