using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MasterPlexPlus_EX.ExChart;
using MasterPlexPlus_EX.EXApp;
using MasterPlexPlus_EX.EXData;
using FactoryProduct;
using DevExpress.XtraCharts;
using FactoryProduct.FenleLinData;



namespace MasterPlexPlus_EX.Dashboard
{
    /// <summary>
    /// this is the controller for the dashboard
    /// it controlls the view, the charts, and provides a pass through for the MiddleMan
    /// </summary>
    public sealed class EXDB_Controller
    {

        #region Members
        CurrentChartView mCurChartView;
        ExChartManager mChartManager;
        ExApp mExApp;
        EXDB_View mView;
        Component mPlate;
        #endregion

        #region Methods

        #region Public
        ///Constructor
        public EXDB_Controller()
        {
            // Starts in the three-chart layout, which matches the three slots held by
            // ExChartManager.
            mCurChartView = CurrentChartView.charts_3;
            // No drag handlers are passed here, so charts added later get null parent drag
            // callbacks unless setChart gives one.
            mChartManager = new ExChartManager(UpdateCharts,null,null );
            // These names are the keys setChart uses to create charts; duplicates throw in
            // AddChartTypes.
            mChartManager.AddChartTypes("Control Treatment Chart", typeof(EXChart_Correlation));
            mChartManager.AddChartTypes("Well Chart", typeof(EXChart_WellChart));

            mChartManager.AddChartTypes("Analyte Comparison", typeof(EXChart_AnalyteComparison));
            mChartManager.AddChartTypes("Sample MFI Comparison", typeof(EXChart_SampleMFI));
        }

        /// <summary>
        /// Gets the ChartManager
        /// </summary>
        public ExChartManager ChartManager
        {
            get
            {
                return mChartManager;
            }
        }
        
        /// <summary>
        /// Sets the ExApp 
        /// </summary>
        public ExApp ExAppManager
        {
            get
            {
                return mExApp;
            }
            set
            {
                mExApp = value;
            }
        }

        /// <summary>
        /// Returns the dimensions of the plate as (rows, columns)
        /// </summary>
        /// <returns></returns>
        public Point getPlateDimensions()
        {
            // X holds the row count and Y the column count, not screen coordinates.
            ExPlateAppCom platecom = (ExPlateAppCom)mExApp[typeof(ExPlateAppCom)];
            FenleLinPlate plate = platecom.Plate as FenleLinPlate;
            return new Point(plate.RowsCount, plate.ColsCount);
        }

        /// <summary>
        /// Takes the plate from the plate component
        /// </summary>
        private void getPlate()
        {
            mPlate = ((ExPlateAppCom)mExApp[typeof(ExPlateAppCom)]).Plate;
        }


        /// <summary>
        /// Sets the plate
        /// </summary>
        public Component Plate
        {
            set
            {
                mPlate = value;
            }
        }

        /// <summary>
        /// Gets the view
        /// </summary>
        public EXDB_View View
        {
            get
            {
                return mView;
            }
            set
            {
                mView = value;
            }
        }

        /// <summary>
        /// Does the UI update for the charts
        /// </summary>
        public void UpdateCharts()
        {
            //DO the chart updates
            mChartManager.UpdateCharts();
            //Do the UI updates
            mView.UpdateINFSpecificUI();
            
        }

        /// <summary>
        /// Changed the charts that are being displayed to the specified chart view
        /// </summary>
        /// <param name="curchartview"></param>
        public void ChangeViews(CurrentChartView curchartview)
        {
            // Saves the chosen layout and redraws at once; mView must already be set.
            mCurChartView = curchartview;
            UpdateCharts();
        }

        /// <summary>
        /// Gets the current chart view we are in
        /// </summary>
        /// <returns></returns>
        public CurrentChartView getCurrentChartView()
        {
            return mCurChartView;
        }

        /// <summary>
        /// This does calculations, then updates the user inteface.
        /// </summary>
        /// <param name="beadIndexes"></param>
        public void DoCalculations(int[] beadIndexes,int hkIndex,double constantvalue, INFControlGroupItem INFGroup)
        {
            // For the least-CV option, the given hkIndex is replaced by the analyte with the
            // lowest CV.
            if (mView.NormalizationOption == NormalizationOptions.HKLeastCV)
            {
                string proteinname;
                double cv;
                hkIndex = mExApp.CalculateCV(out proteinname, out cv);
            }

            // The normalization enum is passed as an int, so its order must match what
            // calculateFoldChange expects; with no group selected, null is passed.
            mExApp.calculateFoldChange(beadIndexes, (int)mView.NormalizationOption, hkIndex, constantvalue,(INFGroup!=null?INFGroup.Group:null) ,mExApp.UseBackground);
            
            UpdateCharts();
        }

        /// <summary>
        /// Looks at the feature based barcode to see how to populate the selection box Returns true
        /// if the combobox should be enabled.
        /// </summary>
        /// <returns></returns>
        public bool NormalizeOptions_allowHouseKeeperSelectBox()
        {
            //look at the feature based barcode to get the sections.
            Component beadinfos = ((ExPlateAppCom)mExApp[typeof(ExPlateAppCom)]).PlateCML.BeadInfoArray;
            for (int i = 0; i < beadinfos.GetSize(); i++)
            {
                // The housekeeper flag is stored as an int leaf; a double there would make this
                // cast throw.
                if (((int)((Leaf)((Leaf)beadinfos.GetChild(i).GetChildByKey((int)EXKeyID.EX_HKGENE))).Value) == 1)
                {
                    //means we found a housekeeper protein
                    return true;
                }
            }
            //no feature based barcode, so we cannot enable the box
            return false;
        }
        /// <summary>
        /// Same as above except for the ability to search for INF control groups
        /// </summary>
        /// <returns></returns>
        public bool NormalizeOptions_allowINFSelectBox()
        {
            Component grouptypes= ((ExPlateAppCom)mExApp[typeof(ExPlateAppCom)]).PlateCML.GroupTypeArray;
            int count = grouptypes.GetSize();
            for (int i = 0; i < count; i++)
            {
                //look for the ctlgrps
                //if it is bigger than 0, there are control groups.
                if (grouptypes.GetChild(i).GetChildByKey((int)MLxCMLBase.FenleLinKeyID.OB_COUNTS).GetSize() > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// This attempts to get all of the data needed to pass to the UI.
        /// </summary>
        /// <returns></returns>
        public List<HKSelectionItem> getHouseKeeperSelectionItems()
        {
            List<HKSelectionItem> stringlist = new List<HKSelectionItem>();

            Component beadinfos = ((ExPlateAppCom)mExApp[typeof(ExPlateAppCom)]).PlateCML.BeadInfoArray;
            for (int i = 0; i < beadinfos.GetSize(); i++)
            {
                if (((int)((Leaf)((Leaf)beadinfos.GetChild(i).GetChildByKey((int)EXKeyID.EX_HKGENE))).Value) == 1)
                {
                    stringlist.Add(new HKSelectionItem(i,(string)((Leaf)beadinfos.GetChild(i).GetChildByKey(FenleLinKeys.CML_REGION_NAME)).Value));
                }
            }
            return stringlist;
        }
        /// <summary>
        /// Returns all the data needed for the UI
        /// </summary>
        /// <returns></returns>
        public List<INFControlGroupItem> getINFControlGroupSelectionItems()
        {
            //get my data structure
            List<INFControlGroupItem> list = new List<INFControlGroupItem>();
            Component grouptypes = ((ExPlateAppCom)mExApp[typeof(ExPlateAppCom)]).PlateCML.GroupTypeArray;
            int count=grouptypes.GetSize();
            for (int i = 0; i < count; i++)
            {
                //look for the ctlgrps
                 Component currentgroup= grouptypes.GetChild(i).GetChildByKey((int)MLxCMLBase.FenleLinKeyID.OB_COUNTS);
                 int countgroups = currentgroup.GetSize();
                 for (int j = 0; j < countgroups; j++)
                 {
                     //this is the group
                     list.Add(new INFControlGroupItem((string)((Leaf)currentgroup.GetChild(j).GetChildByKey((int)FenleLinKeyID.NAME)).Value,currentgroup.GetChild(j)));
                     
                 }
            }
            return list;
        }

        /// <summary>
        /// Gets the least cv of Housekeeper Proteins
        /// </summary>
        /// <returns></returns>
        public string getLeastCVHouseKeeperName()
        {
            string HKname;
            double cv;
            mExApp.CalculateCV(out HKname,out cv);
            if (HKname == "")
            {
                return "";
            }
            return HKname + " with CV% " + cv.ToString("f2");
        }

        /// <summary>
        /// Gets the current Chart Title
        /// </summary>
        /// <returns></returns>
        public string getCurrentChartTitle()
        {
            // Uses only the first selected bead; throws if nothing is selected.
            return mExApp.getChartTitle(mExApp.CurrentSelectedBeads[0]);
        }


        /// <summary>
        /// Gets the analyte names, 
        /// </summary>
        /// <returns></returns>
        public List<string> getAnalyteNames()
        {
            return mExApp.getBeadNames();
        }

        public FenleLinPlate CMLPlate
        {
            get
            {
                return (((ExPlateAppCom)mExApp[typeof(ExPlateAppCom)]).PlateCML);
            }
        }
        #region Statics
        /// <summary>
        /// Returns an image from a chart
        /// </summary>
        /// <param name="chart"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        public static System.Drawing.Image GetChartImage(ChartControl chart, System.Drawing.Imaging.ImageFormat format)
        {
            // The image is made while the stream is still open; the caller owns the returned image
            // and must dispose it.
            System.Drawing.Image image = null;
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                chart.ExportToImage(stream, format);
                stream.Position = 0;
                using (System.Drawing.Image loaded = System.Drawing.Image.FromStream(stream))
                {
                    image = new System.Drawing.Bitmap(loaded);
                }
            }
            return image;
        }

        #endregion

        #endregion
        #endregion
    }
}
