using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MireNix.Base;
using MireNix.Views;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MireNix.Tests
{
    /// <summary>
    /// Runs the program's own code as the program joins it, behind the licence check: the data
    /// files that ship beside MireNix.exe are put beside the test host, which is what
    /// Application.StartupPath names here, and removed again when the run ends.
    /// </summary>
    internal static class ProgramSupport
    {
        private static readonly List<string> created = new List<string>();
        private static readonly string[] shipped = { "feaso_costcentre.txt", "feaso_defaults.dat", "MasterNormal.qmt", "feso.ino", "FeasibilityProjectReport.dotx", "MireNix_Help.chm" };
        private static bool prepared;

        /// <summary>
        /// Puts the shipped data files beside the test host once; the files the program writes
        /// there itself are removed at the end too.
        /// </summary>
        internal static void PrepareProgramFolder()
        {
            if (prepared) return;
            prepared = true;
            foreach (string name in shipped)
            {
                string from = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
                string to = Path.Combine(Application.StartupPath, name);
                if (File.Exists(from) && !File.Exists(to))
                {
                    File.Copy(from, to);
                    created.Add(to);
                }
            }
            foreach (string name in new[] { "feso.inb", "feaso_countries.csv", "feaso_states.csv" })
            {
                string written = Path.Combine(Application.StartupPath, name);
                if (!File.Exists(written)) created.Add(written);
            }
            AppDomain.CurrentDomain.ProcessExit += delegate
            {
                foreach (string file in created) File.Delete(file);
            };
        }

        /// <summary>
        /// The main window as Program.Main makes it, after the default tables and the chosen
        /// country's currency, tax unit and week start, with one cost centre class, so that its
        /// Shown handler does not ask for cost centres.
        /// </summary>
        internal static ViewBriveroDCF OpenMainWindow()
        {
            PrepareProgramFolder();
            BriveroState.LogOff();
            CSVCheckingExistent.CheckAndCreateCSV();
            viewCalmeviaConfiguration.ApplyChosenCountry();
            ViewBriveroDCF shell = new ViewBriveroDCF();
            BriveroState.Shell = shell;
            DataTable costCentres = BriveroState.Instance.dtCostCentre;
            costCentres.Rows.Add("BLANK", "BLANK", "Construction", "");
            costCentres.Rows.Add("100", "Earthworks", "Construction", "C");
            costCentres.Rows.Add("900", "Sales", "Sales", "R");
            shell.WindowState = FormWindowState.Normal;
            shell.Show();
            Application.DoEvents();
            return shell;
        }

        /// <summary>
        /// Clicks the menu item found by its captions from the main menu bar down, as a user
        /// would.
        /// </summary>
        internal static void ClickMenu(Form form, params string[] captions)
        {
            ToolStripItemCollection items = form.MainMenuStrip.Items;
            ToolStripItem item = null;
            foreach (string caption in captions)
            {
                item = items.Cast<ToolStripItem>().First(i => (i.Text ?? "").Replace("&", "") == caption);
                if (item is ToolStripDropDownItem)
                    items = ((ToolStripDropDownItem)item).DropDownItems;
            }
            item.PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Clicks the button of a modal window that has the given text.
        /// </summary>
        internal static bool ClickButton(Form form, string text)
        {
            Button button = AllControls(form).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == text);
            if (button == null) return false;
            button.PerformClick();
            return true;
        }

        /// <summary>
        /// An answer that closes the message box whose text has the given part, as an error box
        /// that the test expects.
        /// </summary>
        internal static Func<Form, bool> Expecting(string part)
        {
            return form =>
            {
                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                if (text == null || !text.GetValue(form).ToString().Contains(part)) return false;
                form.DialogResult = DialogResult.OK;
                form.Close();
                return true;
            };
        }

        internal static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in AllControls(child)) yield return grandChild;
            }
        }

        /// <summary>
        /// Runs the action and answers each modal window it opens, as a user would: a Windows
        /// Forms timer finds the open modal form and hands it to answer. A message box is
        /// closed with its default answer unless answer takes it; an error box that answer does
        /// not take fails the test. Returns the text of each message box.
        /// </summary>
        internal static List<string> Answering(Action action, Func<Form, bool> answer = null)
        {
            List<string> shown = new List<string>();
            List<string> errors = new List<string>();
            HashSet<Form> seen = new HashSet<Form>();
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && !seen.Contains(f)).ToList())
                    {
                        // Mono's message box paints its text; it keeps it in a field of the form.
                        FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                        if (text != null)
                            shown.Add(form.Text + ": " + text.GetValue(form));
                        if (answer != null && answer(form))
                        {
                            seen.Add(form);
                            continue;
                        }
                        if (text != null)
                        {
                            FieldInfo icon = form.GetType().GetField("icon_image", BindingFlags.Instance | BindingFlags.NonPublic);
                            if (icon.GetValue(form) == System.Drawing.SystemIcons.Error)
                                errors.Add(text.GetValue(form).ToString());
                            form.DialogResult = DialogResult.OK;
                            form.Close();
                        }
                    }
                };
                timer.Start();
                action();
            }
            if (errors.Count > 0)
                throw new Xunit.Sdk.XunitException("Unexpected error box: " + string.Join(" | ", errors));
            return shown;
        }
    }
}
