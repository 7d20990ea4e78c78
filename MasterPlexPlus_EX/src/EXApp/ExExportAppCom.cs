/*
 * An app component named ExExportComponent, adding nothing to its base.
 */
namespace MasterPlexPlus_EX.EXApp
{
    class ExExportAppCom : EXAppComBase
    {
        public ExExportAppCom()
            :base("ExExportComponent")
        {

        }
    }
}
