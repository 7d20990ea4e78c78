/*
 * Base for app components. It keeps the name given at construction, which can only be read through
 * Name, and a public link to the owning ExAppComManager.
 */
using MasterPlexPlus_EX.Dashboard;

namespace MasterPlexPlus_EX.EXApp
{
    public class EXAppComBase
    {
        private string mName;
        public ExAppComManager mParentManager;
        

        public string Name
        {
            get
            {
                return mName;
            }
        }

        public EXAppComBase(string name)
        {
            mName = name;
        }
    }
}
