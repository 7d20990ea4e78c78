using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace FactoryProduct.FenleLinData
{
    /// <summary>
    /// This class contains several methods for FenleLinPlate manipulation
    /// </summary>
    public class FenleLinUtils
    {
        /// <summary>
        /// This constructor builds a FenleLinUtils object for the default 8 x 12 plate
        /// </summary>
        public FenleLinUtils()
        {
        }

        /// <summary>
        /// This constructor builds a FenleLinUtils object with rows and cols in plate
        /// </summary>
        /// <param name="plate">FenleLinPlate from FenleLinXmlManager.GetPlate()</param>
        public FenleLinUtils(Component plate)
        {
            // The plate must be a FenleLinPlate; any other Component leaves m_plate null and the next
            // line throws.
            m_plate = plate as FenleLinPlate;
            m_rows = (int)m_plate.RowsCount;
            m_cols = (int)m_plate.ColsCount;
        }

        /// <summary>
        /// This constructor builds a FenleLinUtils object with rows and cols in plate
        /// </summary>
        /// <param name="rows">number of rows</param>
        /// <param name="cols">number of columns</param>
        public FenleLinUtils(int rows, int cols)
        {
            m_rows = rows;
            m_cols = cols;
        }

        private FenleLinPlate m_plate;
        /// <summary>
        /// These defaults give the 8 x 12 plate when the parameterless constructor is used.
        /// </summary>
        private int m_rows = 8;
        private int m_cols = 12;
        /// <summary>
        /// Matches any address holding three or more letters in a row, so such addresses are
        /// rejected before parsing.
        /// </summary>
        const string RE_WELLNUM = "[A-Za-z]{3,}.*";

        /// <returns>Returns an alpha-numeric number for nLoc.</returns>
        public string TranslateToAddress(int nLoc)
        {
            int nCol = 0;
            int nRow = 0;
            //translate
            IDToComponents(nLoc, ref nCol, ref nRow);

            //convert to address
            string lpRow;
            // Row letters come from the major part and the row number from the minor part, so wid
            // 14 on a 12-column plate gives "B2".
            lpRow = this.DecimalToAlpha(nCol);
            return lpRow + nRow;
        }

        /// <summary>
        /// Convert a Decimal value to a String identifier. Character A
        /// is used for 1.
        /// </summary>
        /// <param name="id">The Decimal value.</param>
        /// <returns>String identifier.</returns>
        public string DecimalToAlpha(int id)
        {
            // Bijective base-26: 1 is "A", 26 is "Z", 27 is "AA", 28 is "AB". Zero or negative
            // input returns an empty string.
            int lpos = id - 1;
            int dval = 0;
            string temp = "";
            while (lpos >= 0)
            {
                dval = lpos % 26;
                lpos = lpos / 26;
                // The decrement makes the digits run 1 to 26, not 0 to 25; without it 27 would
                // give "BA" and not "AA".
                lpos--;
                temp = Convert.ToChar(dval + 65) + temp;
            }
            return temp;
        }

        /// <summary>
        /// This method translates a string of well address to WID
        /// </summary>
        /// <param name="nAddr">well address, could be A1 or 1 format</param>
        /// <param name="numOfplate">number of plates, for example: 2, this will reture the wid on second plate</param>
        /// <returns>Returns the wid starting from 1.</returns>
        public int TranslateToNumber(string nAddr, int numOfplate)
        {
            int wid = -1;
            // A null address throws here; only the empty string returns -1.
            if (nAddr.Equals(""))
                return wid;

            if (System.Text.RegularExpressions.Regex.IsMatch(nAddr, RE_WELLNUM))
                throw new Exception("Parsing error: Well address is not correct format. ");

            string lpAddr = nAddr.ToUpper();
            // The first character decides the format, letters then digits or a plain number.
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
                // If the text after the letters is not a number, wid stays -1 and the result is
                // -1.
                if (int.TryParse(lpAddr.Substring(nIndex), out minor))
                {
                    for (int i = 0; i < nIndex; i++)
                    {
                        // Each letter is shifted by 8 rows per plate, so "A" on plate 2 counts as
                        // row 9.
                        int val = lpAddr[i] - 'A' + 1 + 8 * (numOfplate - 1);
                        major = major * 26 + val;
                    }
                    if (minor >= 1 && minor <= m_cols)
                        wid = ComponentsToID(major, minor);
                }
            }
            else
            {
                // Plain numbers are counted down the columns, then turned into row-major order. On
                // an 8 x 12 plate, 9 is column 2, row 1, so it gives wid 2.
                if (int.TryParse(nAddr, out wid) && wid > m_rows * m_cols)
                    wid = -1;
                int remainder = (wid - 1) / m_rows;
                wid = (wid - remainder * m_rows - 1) * m_cols + (remainder) + 1;
            }


            // Anything outside 1 to rows*cols, including a failed number parse, returns -1.
            if (wid >= 1 && wid <= (m_cols * m_rows))
                return wid;
            else
                return -1;
        }

        /// <summary>
        /// This method translates a string of well address to WID (for single Plate)
        /// </summary>
        /// <param name="nAddr">well address, could be A1 or 1 format</param>
        /// <returns>Returns the wid starting from 1.</returns>
        public int TranslateToNumber(string nAddr)
        {
            int wid = -1;
            if (nAddr.Equals(""))
                return wid;

            if (System.Text.RegularExpressions.Regex.IsMatch(nAddr, RE_WELLNUM))
                throw new Exception("Parsing error: Well address is not correct format. ");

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
                    if (minor >= 1 && minor <= m_cols)
                        wid = ComponentsToID(major, minor);
                }
            }
            else
            {
                // A number that fails to parse leaves wid 0, which the range check below turns
                // into -1.
                if (int.TryParse(nAddr, out wid) && wid > m_rows * m_cols)
                    wid = -1;
                int remainder = (wid - 1) / m_rows;
                wid = (wid - remainder * m_rows - 1) * m_cols + (remainder) + 1;
            }


            if (wid >= 1 && wid <= (m_cols * m_rows))
                return wid;
            else
                return -1;
        }

        /// <summary>
        /// This method checks the dimensions of a string of well address
        /// This is really for multiple-plate case.
        /// </summary>
        /// <param name="nAddr">well address, could be A1 or 1 format</param>
        /// <param name="rows">number of row</param>
        /// <param name="cols">number of cols</param>
        public void AddressToDimensions(string nAddr, out int rows, out int cols)
        {
            // 8 x 12 is returned for empty or unparsable addresses.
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


                    // Plate size grows in whole multiples of 8 x 12. For "I13", row 9 and column
                    // 13 both need size 2, giving 16 x 24.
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
                    // A numbered well picks the smallest multiple n where i = (wid-1)/96 is below
                    // (n)^2, for example wid 97 gives 16 x 24 and wid 385 gives 24 x 36.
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
        /// This method translates a wid to major and minor ponit structure
        /// </summary>
        /// <param name="wid">wid</param>
        /// <param name="major">major key</param>
        /// <param name="minor">minor key</param>
        public void IDToComponents(int wid, ref int major, ref int minor)
        {
            int index = wid - 1;
            // Both parts are 1-based. On a 12-column plate, wid 13 gives major 2, minor 1.
            major = index / m_cols + 1;
            minor = index % m_cols + 1;
        }

        /// <summary>
        /// This method translates a major and minor key to WID
        /// </summary>
        /// <param name="major">major key</param>
        /// <param name="minor">minor key</param>
        /// <returns>return wid</returns>
        public int ComponentsToID(int major, int minor)
        {
            // This is the inverse of IDToComponents, with major 2 and minor 1 giving wid 13 on 12
            // columns.
            return (major - 1) * m_cols + minor;
        }
        /// <summary>
        /// This method translates a key to nodename, like K_10
        /// </summary>
        /// <param name="kid">object key</param>
        /// <returns>return nodename</returns>
        public string KeyToNode(int kid)
        {
            return "K_" + kid.ToString();
        }

        /// <summary>
        /// This method translates a nodename to a key, nodename is like K_10
        /// </summary>
        /// <param name="node">nodename</param>
        /// <returns>return object key or -1 if fails</returns>
        public int NodeToKey(string node)
        {
            int kid;
            try
            {
                // Skips the two-character prefix without checking it, so "X_10" also gives 10.
                string tmp = node.Substring(2);
                kid = int.Parse(tmp);
            }
            catch (Exception)
            {
                // A null, short or non-numeric node name gives -1.
                kid = -1;
            }
            return kid;
        }

        public bool IsValidDouble(double value)
        {
            // NaN and both infinities are invalid; every finite value passes.
            if (Double.IsInfinity(value) || Double.IsNaN(value))
                return false;
            return true;
        }
    }
}
