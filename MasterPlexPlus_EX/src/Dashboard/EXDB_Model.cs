/*
 * Declares an internal class with only an empty constructor, holding no state.
 */
using FactoryProduct;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_Report.ClinicalReport.Model.Analyte;

namespace MasterPlexPlus_EX.Dashboard
{
    class EXDB_Model
    {
        public EXDB_Model()
        {
        }
    }
}
