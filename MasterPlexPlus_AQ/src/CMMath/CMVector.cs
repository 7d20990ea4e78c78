/*
 * Stores a growable list of doubles with bounds-checked element access, exact element-wise
 * comparison and copying. The public constructor fills it with n zeros. Clone copies the list, so
 * a later SetAt or AddElement on either copy leaves the other one unchanged.
 */
using System ;
using System.Collections.Generic;
                                                           
namespace CMMath
{
    public class CMVector
    {
        List<double> m_vector;

        /// <summary>
        /// Leaves m_vector null; only Clone calls it, and Clone assigns the list right after.
        /// </summary>
        CMVector()
        {

        }
        public CMVector(int n)
        {
            m_vector = new List<double>(n);
            for (int i = 0; i < n; ++i)
            {
                m_vector.Add(0);
            }

        }
        public CMVector Clone()
        {
            CMVector newvector = new CMVector();
            newvector.m_vector = new List<double>(m_vector);
            return newvector;
        }
        public double GetAt(int idx)
        {
            // Both bounds are checked, so a negative or too-large index raises
            // IndexOutOfRangeException with this class's own message.
            if (idx >= 0 && idx < m_vector.Count)
            {
                return (double)m_vector[idx];
            }
            else
            {
                throw new System.IndexOutOfRangeException("Index is out of range of CMVector");
            }
        }
        public void SetAt(int idx, double val)
        {
            if (idx >= 0 && idx < m_vector.Count)
            {
                m_vector[idx] = val;
            }
            else
            {
                throw new System.IndexOutOfRangeException("Index is out of range of CMVector");
            }
        }
        public bool Compare(CMVector rVec)
        {
            // Vectors of different length are unequal. Elements are compared with exact ==, so
            // 0.1+0.2 and 0.3 count as different.
            if (m_vector.Count != rVec.m_vector.Count)
            {
                return false;
            }
            for (int idx = 0; idx < m_vector.Count; ++idx)
            {
                if (m_vector[idx] != rVec.m_vector[idx])
                {
                    return false;
                }
            }
            return true;
        }
        public bool IsEmpty()
        {
            if (m_vector.Count == 0)
            {
                return true;
            }
            return false;
        }
        public void AddElement(double val)
        {
            m_vector.Add(val);
        }
        public int Count
        {
            get
            {
                return m_vector.Count;
            }
        }
    }
}
