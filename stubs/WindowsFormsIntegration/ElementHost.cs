// Stand-in for System.Windows.Forms.Integration.ElementHost (assembly WindowsFormsIntegration),
// the WinForms control that hosts a WPF element. WPF does not run under Mono, so this is a plain
// WinForms control and its Child is a WinForms control, shown filling the host. Only the members
// the program calls.
namespace System.Windows.Forms.Integration
{
    public class ElementHost : Control
    {
        private Control child;

        /// <summary>The hosted control; it fills the host.</summary>
        public Control Child
        {
            get { return child; }
            set
            {
                if (child != null)
                    Controls.Remove(child);
                child = value;
                if (child != null)
                {
                    child.Dock = DockStyle.Fill;
                    Controls.Add(child);
                }
            }
        }
    }
}
