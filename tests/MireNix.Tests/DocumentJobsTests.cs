using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MireNix.Base;
using MireNix.Model;
using MireNix.Views;
using Xunit;

namespace MireNix.Tests
{
    /// <summary>
    /// Documents: master projects and projects made, opened, saved and closed through the main
    /// window's File menu.
    /// </summary>
    public class DocumentJobsTests
    {
        private static readonly string folder = Path.Combine(Path.GetTempPath(), "mirenix-documents");

        private static string NewPath(string name)
        {
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, name);
            File.Delete(path);
            return path;
        }

        /// <summary>An internal field of the program's model, read as the program reads it.</summary>
        private static T Field<T>(object owner, string name)
        {
            Type type = owner.GetType();
            FieldInfo field = null;
            while (field == null && type != null)
            {
                field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                type = type.BaseType;
            }
            return (T)field.GetValue(owner);
        }

        /// <summary>
        /// Answers Mono's open or save file dialog (a form owned by the dialog) by typing the
        /// file name and pressing its Open/Save button.
        /// </summary>
        private static Func<Form, bool> FileDialogAnswer(string path)
        {
            return form =>
            {
                FieldInfo owner = form.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic);
                FileDialog dialog = owner == null ? null : owner.GetValue(form) as FileDialog;
                if (dialog == null) return false;
                ComboBox name = (ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
                Button accept = (Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
                name.Text = path;
                accept.PerformClick();
                return true;
            };
        }

        /// <summary>
        /// Answers the Property Manager report setup by moving the first cost group into Costs 1
        /// and pressing OK.
        /// </summary>
        private static bool ReportSetupAnswer(Form form)
        {
            if (form.GetType().Name != "ReportSetup1") return false;
            ListBox pool = ProgramSupport.AllControls(form).OfType<ListBox>().First(l => l.Name == "lbAllCost");
            pool.SelectedIndex = 0;
            ProgramSupport.AllControls(form).OfType<Button>().First(b => b.Name == "button4").PerformClick();
            ProgramSupport.ClickButton(form, "OK");
            return true;
        }

        /// <summary>
        /// Closes the master project without saving, as File > Close Master Project does, then
        /// disposes the main window: Mono cannot take project windows away from a main window
        /// that is being disposed.
        /// </summary>
        private static void CloseAndDispose(ViewBriveroDCF shell)
        {
            try
            {
                ProgramSupport.Answering(() => shell.CloseMasterProject(), f => ProgramSupport.ClickButton(f, "No"));
            }
            finally
            {
                shell.Dispose();
            }
        }

        /// <summary>A new master project with one blank project whose transaction costs the given amount.</summary>
        private static Project NewMasterProjectWithProject(ViewBriveroDCF shell, double amount)
        {
            ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "New", "Use Blank Master Project"));
            ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Add New", "Use Blank Project"), ReportSetupAnswer);
            Project project = BriveroState.Instance.MasterProject.Projects.Cast<Project>().Single();
            Transaction transaction = project.NewTransaction();
            transaction.Description = "Earthworks";
            ((CostDollar)transaction.Cost).Dollar = amount;
            return project;
        }

        [Fact]
        public void AddBlankProjectBuildsAProjectFromTheReportSetupAndShowsIt()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "New", "Use Blank Master Project"));
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Add New", "Use Blank Project"), ReportSetupAnswer);

                Project project = BriveroState.Instance.MasterProject.Projects.Cast<Project>().Single();
                Assert.Same(project, BriveroState.Instance.CurrentProject);
                Assert.Contains(shell.MdiChildren, f => f is ViewProject);
                Assert.True(Field<bool>(BriveroState.Instance.MasterProject, "isDirty"));
            }
            finally
            {
                CloseAndDispose(shell);
            }
        }

        [Fact]
        public void SaveAsThenOpenBringsBackProjectsTransactionsAndFigures()
        {
            string path = NewPath("roundtrip.qmp");
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                NewMasterProjectWithProject(shell, 12345);
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Save As..."), FileDialogAnswer(path));
                Assert.True(File.Exists(path));
                Assert.False(Field<bool>(BriveroState.Instance.MasterProject, "isDirty"));
            }
            finally
            {
                CloseAndDispose(shell);
            }

            shell = ProgramSupport.OpenMainWindow();
            try
            {
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Open Master Project..."), FileDialogAnswer(path));

                MasterProject opened = BriveroState.Instance.MasterProject;
                Assert.Equal(path, Field<string>(opened, "savePath"));
                Project project = opened.Projects.Cast<Project>().Single();
                Transaction transaction = project.Transactions.Cast<Transaction>().Single(t => t.Description == "Earthworks");
                Assert.Equal(12345, ((CostDollar)transaction.Cost).Dollar);
                Assert.Contains(shell.MdiChildren, f => f is ViewProject);
            }
            finally
            {
                CloseAndDispose(shell);
            }
        }
    }
}
