using System.Linq;
using System.Windows.Forms;
using MireNix.Base;
using MireNix.Views;
using Xunit;

namespace MireNix.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void MainWindowShowsItsMenusAndNewMasterProjectOpensAMasterProjectWindow()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                // Captions are compared without their ampersand access-key markers, and items with
                // empty text, such as separators, are left out.
                Assert.Equal(new[] { "File", "Edit", "View", "Project", "Tools", "Window", "Help" },
                    shell.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text.Replace("&", "")).Where(t => t.Length > 0).ToArray());

                // Answering closes any message box the command opens, and fails the test if one of
                // them is an error box.
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "New", "Use Blank Master Project"));

                Assert.NotNull(BriveroState.Instance.MasterProject);
                Assert.Contains(shell.MdiChildren, f => f is ViewMasterProject);
            }
            finally
            {
                shell.Dispose();
            }
        }
    }
}
