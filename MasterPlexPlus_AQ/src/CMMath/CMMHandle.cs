/*
 * Wraps an integer handle that starts at -1 unless a value is given.
 */
using FactoryProduct;

namespace CMMath
{
	public class CMMHandle
	{
		public CMMHandle()
		{
			m_handle = -1;
		}

		public CMMHandle(int h)
		{
			m_handle = h;
		}

		public int Handle { get { return m_handle; } set { m_handle = value; } }
		private int m_handle;
	}
}
