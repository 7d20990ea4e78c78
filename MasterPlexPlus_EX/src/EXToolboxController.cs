/*
 * Wraps the base toolbox controller for a plate, storing the given preferences and selecting the
 * Graph tab when constructed.
 */
using MasterPlexPlus_EX.EXPreferences;
using FactoryProduct.FenleLinData;
using Part11;
using MasterPlexPlus_UIControls.Toolbox;

namespace MasterPlexPlus_EX
{
    class EXToolboxController : CSMLxToolboxController
    {
        EXPreferencesData m_prefs;
        public EXToolboxController(FenleLinPlate _plate, EXPreferencesData _prefs) : base(_plate)
        {
            m_prefs = _prefs;
            m_tabs = ToolboxTabs.Graph;
        }
    }
}
