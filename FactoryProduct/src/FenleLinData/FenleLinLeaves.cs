/*
 * Three leaf types each hold one int, double or string value in the component tree. They expose it
 * through the untyped Value property and fill it from an XML node's inner text in Load. A write to
 * Value takes effect only when the boxed object has the exact stored type; any other write is
 * dropped without notice. The int and double Load methods store 0 and return false when the text
 * does not parse.
 */
using System;
using System.Xml;

namespace FactoryProduct.FenleLinData
{
    /// <summary>
    /// This class is a leaf to store integer data.
    /// </summary>
    public class FenleLinInt : Leaf
    {
        #region Private fields
        // The data stored in this leaf.
        private int m_value;
        #endregion

        #region Constructor and destructor

        /// <summary>
        /// The keyless constructor goes to Leaf's protected constructor, which gives the key -1;
        /// the value starts at 0.
        /// </summary>
        public FenleLinInt()
            : base()
        { }

        public FenleLinInt(int val, int key)
            :base(key)
        {
            m_value = val;
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Set and get value property
        /// </summary>
        public override object Value
        {
            get
            {
                return m_value;
            }
            set
            {
                try
                {
                    // Unboxing needs the exact type: a boxed long, a boxed double 5.0 or null
                    // makes the cast throw, and the catch leaves m_value unchanged.
                    m_value = (int)value;
                }
                catch (Exception)
                { }
            }
        }

        public override bool Load(XmlNode pBranch, Component pParent, CMDBuilder builder)
        {
            string s = pBranch.InnerText;
            // TryParse reads the text with the current culture's number format and already yields
            // 0 on failure; the false result separates unparseable text from a real 0.
            if(!Int32.TryParse(s, out m_value))
            {
                m_value = 0;
                return false;
            }
            return true;  
        }

        #endregion
    }

    /// <summary>
    /// This class is a leaf to store double data.
    /// </summary>
    public class FenleLinDouble : Leaf
    {
        #region Private fields

        // The data stored in this leaf.
        private double m_value;

        #endregion

        #region Constructor and destructor

        /// <summary>
        /// The implicit call to Leaf's protected constructor gives this leaf the key -1, as with
        /// the other keyless leaves.
        /// </summary>
        public FenleLinDouble()
        { }

        public FenleLinDouble(double val, int key)
            :base(key)
        {
            m_value = val;
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Set and get value property
        /// </summary>
        public override object Value
        {
            get
            {
                return m_value;
            }
            set
            {
                try
                {
                    // Only a boxed double is accepted, so a double field must be given a double,
                    // for example 1.0 rather than 1; anything else is ignored.
                    m_value = (double)value;
                }
                catch (Exception)
                { }
            }
        }

        public override bool Load(XmlNode pBranch, Component pParent, CMDBuilder builder)
        {
            string s = pBranch.InnerText;
            // Parsing follows the current culture, not the invariant culture the loader uses for
            // well values; failure stores 0 and returns false.
            if(!Double.TryParse(s, out m_value))
            {
                m_value = 0;
                return false;
            }

            return true; 
        }
        #endregion
    }

    /// <summary>
    /// This class is a leaf to store a string.
    /// </summary>
    public class FenleLinString : Leaf
    {
        #region Private fields
        private string m_value = "";
        #endregion

        #region Constructor and destructor

        public FenleLinString()
            :base()
        { }

        public FenleLinString(string val, int key)
            : base(key)
        {
            m_value = val;
        }

        #endregion        

        #region Public methods

        /// <summary>
        /// Set and get value property
        /// </summary>
        public override object Value
        {
            get
            {
                return m_value;
            }
            set
            {
                try
                {
                    // A string or null is accepted; any other boxed type throws
                    // InvalidCastException, which is caught, and the old text is kept.
                    m_value = (string)value;
                }
                catch (Exception)
                { }
            }
        }

        public override bool Load(XmlNode pBranch, Component pParent, CMDBuilder builder)
        {
           // This Load never fails: the inner text is kept as is, and an element without text
           // gives an empty string.
           string s = pBranch.InnerText;
           m_value = s;
           return true; 
        }
        #endregion
    }
}
