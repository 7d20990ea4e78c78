/*
 * Holds a generic pair of X and Y values of one type, set at construction or later through the
 * properties; the parameterless constructor leaves both at the type's default value.
 */
namespace FactoryProduct
{
    public class CMPoint<T>
    {
        private T m_x;

        private T m_y;

        public CMPoint()
        {
            m_x = default(T);
            m_y = default(T);
        }

        public CMPoint(T x, T y)
        {
            m_x = x;
            m_y = y;
        }

        public T X
        {
            get
            {
                return m_x;
            }

            set
            {
                m_x = value;
            }          
        }

        public T Y
        {
            get
            {
                return m_y;
            }

            set
            {
                m_y = value;
            }
        }
    }

}
