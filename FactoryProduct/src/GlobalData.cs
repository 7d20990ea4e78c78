/*
 * Holds application-wide static hooks and a shared data path, plus the event arguments that carry
 * status-bar text. Forms and controls share the delegates on CMGlobals, and MessageEventArgs turns
 * either free text or a StatusBarMsg value into the message passed along.
 */
using System;

namespace FactoryProduct
{
	// Global data
	public static class CMGlobals
	{
		// Interface for loose coupling of forms and controls to determine
		// if the invoker should repopulate or not.
		public static UpdateDelegate OnUpdateExpMgr;
        public static UpdateDelegate OnUpdatePrefs;
        public static EventHandler<MessageEventArgs> OnStatusUpdate;

        /// <summary>
        /// Built by string concatenation with a literal backslash, under the common application
        /// data folder.
        /// </summary>
        public static readonly string g_CommonPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\HitachiSoft\MasterPlex";
	}
    public class MessageEventArgs : EventArgs
    {
        public MessageEventArgs(string _msg)
        {
            Message = _msg;
        }
        /// <summary>
        /// ReCalculate and ReCurveFit map to warning texts; Ready and any other value give Ready.
        /// </summary>
        public MessageEventArgs(StatusBarMsg _msg)
        {
            switch (_msg)
            {
                case StatusBarMsg.ReCalculate:
                    Message = "Warning: A calculation is required to update the calculated values!";
                    break;
                case StatusBarMsg.ReCurveFit:
                    Message = "Warning: A calculation using Best Fit or manual fit is required to update the calculated values!";
                    break;
                case StatusBarMsg.Ready:
                default:
                    Message = "Ready";
                    break;
            }
        }
        public string Message { get; private set; }
    }
}
