using System;
using System.Text;
using System.Windows.Forms;

namespace FactoryProduct.FenleLinData
{
    /// <summary>
    /// This class contains several static methods for FenleLinPlate manipulation
    /// </summary>
    public class FenleLinUtilsStatic
    {
        /// <summary>
        /// This constructor builds a FenleLinUtilsStatic object
        /// </summary>
        public FenleLinUtilsStatic()
        {
        }


        /// <summary>
        /// Convert a Decimal value to a String identifier. Character A
        /// is used for 1.
        /// </summary>
        /// <param name="id">The Decimal value.</param>
        /// <returns>String identifier.</returns>
        public static string DecimalToAlpha(int id)
        {
            int lpos = id - 1;
            int dval = 0;
            string temp = "";
            while (lpos >= 0)
            {
                dval = lpos % 26;
                lpos = lpos / 26;
                lpos--;
                temp = Convert.ToChar(dval + 65) + temp;
            }
            return temp;
        }


        /// <summary>
        /// This method checks the dimensions of a string of well address
        /// </summary>
        /// <param name="nAddr">well address, could be A1 or 1 format</param>
        /// <param name="rows">number of row</param>
        /// <param name="cols">number of cols</param>
        public static void AddressToDimensions(string nAddr, out int rows, out int cols)
        {
            // Same sizing rules as FenleLinUtils.AddressToDimensions, including the 8 x 12 fallback.
            rows = 8;
            cols = 12;
            if (nAddr.Equals(""))
                return;

            string lpAddr = nAddr.ToUpper();
            char lpTest = lpAddr[0];
            if ((lpTest >= 'A') && (lpTest <= 'Z'))
            {
                int nIndex = 1;
                for (; nIndex < lpAddr.Length; nIndex++)
                {
                    lpTest = lpAddr[nIndex];
                    if ((lpTest < 'A') || (lpTest > 'Z'))
                        break;
                }
                int major = 0;
                int minor = 0;
                if (int.TryParse(lpAddr.Substring(nIndex), out minor))
                {
                    for (int i = 0; i < nIndex; i++)
                    {
                        int val = lpAddr[i] - 'A' + 1;
                        major = major * 26 + val;
                    }


                    int num1 = (major - 1) / 8 + 1;
                    int num2 = (minor - 1) / 12 + 1;

                    if (num1 > num2)
                    {
                        rows = 8 * num1;
                        cols = 12 * num1;
                    }
                    else
                    {
                        rows = 8 * num2;
                        cols = 12 * num2;
                    }

                }
            }
            else
            {
                int wid;
                if (int.TryParse(nAddr, out wid))
                {
                    // Numbered wells map to square multiples of 96 wells, 96, 384 and 864.
                    int i = (wid - 1) / (96);
                    int n = (int)(Math.Floor(Math.Sqrt(i))) + 1;
                    rows = 8 * n;
                    cols = 12 * n;
                    return;
                }
            }


            return;
        }

        /// <summary>
        /// This method translates a key to nodename, like K_10
        /// </summary>
        /// <param name="kid">object key</param>
        /// <returns>return nodename</returns>
        public static string KeyToNode(int kid)
        {
            return "K_" + kid.ToString();
        }

        /// <summary>
        /// This method translates a nodename to a key, nodename is like K_10
        /// </summary>
        /// <param name="node">nodename</param>
        /// <returns>return object key or -1 if fails</returns>
        public static int NodeToKey(string node)
        {
            int kid;
            try
            {
                string tmp = node.Substring(2);
                kid = int.Parse(tmp);
            }
            catch (Exception)
            {
                kid = -1;
            }
            return kid;
        }
        public static bool IsValidDouble(double value)
        {
            if (Double.IsInfinity(value) || Double.IsNaN(value))
                return false;
            return true;
        }
        public static bool IsAlmostEqual(double d1, double d2)
        {
            // The default tolerance is absolute, 1e-8, not relative to the size of the values.
            return IsAlmostEqual(d1, d2, 0.00000001);
        }
        public static bool IsAlmostEqual(double d1, double d2, double precision)
        {
            return (Math.Abs(d1 - d2) <= precision);
        }
        public static string ByteArrayToString(byte[] ba)
        {
            // Two lowercase hex digits per byte, so {0x0A, 0xFF} gives "0aff".
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        public static byte[] StringToByteArray(string hex)
        {
            int NumberChars = hex.Length;
            // Input must have even length; an odd last character makes Substring throw.
            byte[] bytes = new byte[NumberChars / 2];
            for (int i = 0; i < NumberChars; i += 2)
                bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            return bytes;
        }
        /// <summary>
        /// Returns false on the first group in any group type whose name matches exactly and
        /// case-sensitively.
        /// </summary>
        public static bool IsGrpNameUnique(FenleLinPlate plate, string grpName)
        {
            Component grpTypeArray = plate.GroupTypeArray;
            for (int i = 0; i < grpTypeArray.GetSize(); i++)
            {
                Component grpArray = grpTypeArray.GetChild(i).GetChildByKey((int)FenleLinKeyID.GRPARRAY);
                for (int j = 0; j < grpArray.GetSize(); j++)
                {
                    Component grp = grpArray.GetChild(j);
                    // Each group must hold a GRPATTR child with a GRPNAME leaf, or this line
                    // throws.
                    string name = ((Leaf)grp.GetChildByKey((int)FenleLinKeyID.GRPATTR).GetChildByKey((int)FenleLinKeyID.GRPNAME)).Value.ToString();
                    if (name.Equals(grpName))
                        return false;
                }
            }

            return true;
        }

    }
}
