/*
 * Shows the main form and checks that it is an MDI container with File and Window menus.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MasterPlexPlus.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void MainFormComesUpWithItsMenusAndParts()
        {
            using (MLxMainForm main = new MLxMainForm())
            {
                main.Show();
                Assert.True(main.IsMdiContainer);
                // Menu texts keep their ampersand mnemonics, so the checks use "&File" and
                // "&Window".
                string[] menus = main.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
                Assert.Contains("&File", menus);
                Assert.Contains("&Window", menus);
                // One Open filter entry per product found.
                Assert.Equal(main.ProductList.Count, main.OpenFilter.Split('|').Length / 2);
            }
        }
    }
}
