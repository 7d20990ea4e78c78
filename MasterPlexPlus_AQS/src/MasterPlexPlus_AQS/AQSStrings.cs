/*
 * Looks up the display labels used in tables, axes and threshold columns from the assembly's
 * resources. Each call goes back to the ResourceManager and so follows the current UI culture. The
 * MFI labels come in a normal and a BB0 form, chosen by the caller's flag, and the axis labels add
 * a fixed suffix to a looked-up label.
 */
using System.Text;
using System.Resources;

namespace MasterPlexPlus_AQS
{
    class AQSStrings
    {
        /// <summary>
        /// Created once, before the class is first used, and shared by every lookup.
        /// </summary>
        private static ResourceManager rm = new ResourceManager(typeof(MasterPlexPlus_AQS.Properties.Resources));

        public static string GetMFI( bool _isBB0)
        {
            if (_isBB0)
            {
                // AQSThresholdController compares manual-data keys with this string, so it must
                // give the same text when the columns are built and when they are checked.
                return rm.GetString("D_MFIBB0");
            }
            return rm.GetString("D_MFI");
        }
        
        public static string GetMFIYaxis( bool _isBB0)
        {
            // If the resource is missing, GetString returns null and the result is just
            // "(Y-axis)".
            return GetMFI(_isBB0) + "(Y-axis)" ;
        }

        public static string GetMFIAverage( bool _isBB0)
        {
            if (_isBB0)
            {
                return rm.GetString("D_MFIBB0_Average");
            }
            return rm.GetString("D_MFI_Average");
        }

        public static string GetMFIStdev( bool _isBB0)
        {
            if (_isBB0)
            {
                return rm.GetString("D_MFIBB0_Stdev");
            }
            return rm.GetString("D_MFI_Stdev");
        }

        public static string GetMFICV( bool _isBB0)
        {
            if (_isBB0)
            {
                return rm.GetString("D_MFIBB0_CV");
            }
            return rm.GetString("D_MFI_CV");
        }
        public static string Raws
        {
            get { return rm.GetString("D_Raws"); }
        }
        public static string Standards
        {
            get { return rm.GetString("D_Standards"); }
        }
        public static string StandardsXaxis
        {
            // Adds the axis hint to the Standards label the same way GetMFIYaxis does.
            get { return Standards + "(X-axis)"; }
        }

        public static string Concentration
        {
            get {  return rm.GetString("D_Concentration"); }
        }
        public static string ConAverage
        {
            get {  return rm.GetString("D_Conc_Average"); }
        }
        public static string ConStdev
        {
            get {  return rm.GetString("D_Conc_Stdev");  }
        }
        public static string ConCV
        {
            get { return rm.GetString("D_Conc_CV"); }
        }

        public static string SampleName
        {
            get { return rm.GetString("D_SampleName"); }
        }
        public static string GroupName
        {
            get { return rm.GetString("D_GroupName"); }
        }
        public static string Outlier
        {
            get { return rm.GetString("D_Outlier"); }
        }
        public static string Dilution
        {
            get { return rm.GetString("D_Dilution"); }
        }
        public static string AnalyteName
        {
            get { return rm.GetString("D_AnalyteName"); }
        }
        public static string StandardLinks
        {
            get { return rm.GetString("D_StandardLinks"); }
        }
    }
}
