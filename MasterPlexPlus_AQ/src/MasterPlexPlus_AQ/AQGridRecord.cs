using System;
using System.Collections;
using FactoryProduct;

namespace MasterPlexPlus_AQ
{
    /// <summary>
    /// One row of the standards table on the curve tab: a standard point of one analyte. The
    /// public properties are the columns gridView1 binds by field name.
    /// </summary>
    public class AQGridRecord
    {
        private readonly Component m_element;
        private readonly string m_beadName;
        private readonly string m_std;
        private readonly string m_addr;
        private readonly string m_sample;
        private bool m_outlier;
        private readonly double m_mfi;
        private readonly double m_mfiBkgSub;
        private readonly string m_con;
        private readonly double m_expected;
        private readonly string m_res;
        private readonly string m_rec;
        private readonly double m_bkg;
        private readonly string m_recAvg;

        /// <summary>
        /// The values in column order: [series element, analyte name, standard name, well address,
        /// sample name, outlier, MFI, MFI-Bkg, calculated concentration, expected concentration,
        /// residual, recovery, background] and, optionally, the recovery average.
        /// </summary>
        public AQGridRecord(ArrayList values)
        {
            m_element = values[0] as Component;
            m_beadName = Convert.ToString(values[1]);
            m_std = Convert.ToString(values[2]);
            m_addr = Convert.ToString(values[3]);
            m_sample = Convert.ToString(values[4]);
            m_outlier = Convert.ToBoolean(values[5]);
            m_mfi = Convert.ToDouble(values[6]);
            m_mfiBkgSub = Convert.ToDouble(values[7]);
            m_con = Convert.ToString(values[8]);
            m_expected = Convert.ToDouble(values[9]);
            m_res = Convert.ToString(values[10]);
            m_rec = Convert.ToString(values[11]);
            m_bkg = Convert.ToDouble(values[12]);
            m_recAvg = values.Count > 13 ? Convert.ToString(values[13]) : string.Empty;
        }

        /// <summary>The standard point (a FenleLinSeriesElement) this row shows.</summary>
        public Component SeriesElement { get { return m_element; } }

        /// <summary>The plate well ID of the point; the Well column sorts by it.</summary>
        public int WellID
        {
            get
            {
                AQData.FenleLinSeriesElement el = m_element as AQData.FenleLinSeriesElement;
                return el != null ? el.WellID : -1;
            }
        }

        /// <summary>The curve name ("Std1" …), shown in the tooltip as the group.</summary>
        public string StdName { get { return m_std; } }

        public string BeadName { get { return m_beadName; } }
        public string Std { get { return m_std; } }
        public string Addr { get { return m_addr; } }
        public string Sample { get { return m_sample; } }

        /// <summary>The outlier check box; the grid writes the toggled state back here.</summary>
        public bool Outlier
        {
            get { return m_outlier; }
            set { m_outlier = value; }
        }

        public double Mfi { get { return m_mfi; } }
        public double MfiBkgSub { get { return m_mfiBkgSub; } }
        public string Con { get { return m_con; } }
        public double Expected { get { return m_expected; } }
        public string Res { get { return m_res; } }
        public string Rec { get { return m_rec; } }
        public double Bkg { get { return m_bkg; } }
        public string RecAvg { get { return m_recAvg; } }
    }
}
