/*
 * Builds the form's whole menu and toolbar layout in code through the Infragistics toolbars
 * manager. Each menu, button and state button is created, registered in the manager's root Tools
 * collection and given its click handler, and only then are instances of it placed on the main
 * menu bar, nested popups, the Standard and Recalculate toolbars and the tree view's context menu.
 * The order of tools in each Add or AddRange call is the order they appear on screen. Settings
 * made through SharedProps reach every placement of a tool, while InstanceProps, used here for
 * group separators, affect only the one menu or toolbar the instance was looked up from. Several
 * tools start disabled or hidden, and two option sets turn groups of state buttons into
 * single-choice lists.
 */
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;

namespace MireNix.Views
{
    public partial class ViewBriveroDCF : Form
    {
        /// <summary>
        /// Needs ultraToolbarsManager1 to exist and to already hold toolbars keyed MainMenuBar,
        /// Standard and Recalculate, because it only looks those three up and never creates them.
        /// It also needs treeView to exist, since the last step binds a context menu to it.
        /// </summary>
        private void InitializeToolbarsManager1()
        {
            // ultraToolbar9 is the main menu bar. Each top-level popup (File, Edit, View, Project,
            // Tools, Window, Help) is appended to it right after registration, so the order of
            // those Add calls is the left-to-right order of the menus.
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar9 = ultraToolbarsManager1.Toolbars["MainMenuBar"];
            // ultraToolbar10 gets its buttons only near the end, once every tool it looks up by
            // key has been registered.
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar10 = ultraToolbarsManager1.Toolbars["Standard"];
            // ultraToolbar11 ends up holding just the RecalculateSubMenu button.
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar11 = ultraToolbarsManager1.Toolbars["Recalculate"];
            // The key file_menu is how the manager and later lookups find this popup. The caption
            // is only display text, and the ampersand before F makes Alt+F the access key.
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("file_menu");
            popupMenuTool1.SharedProps.Caption = "&File";
            // Turns on the side strip drawn down the edge of the File menu with the fixed text set
            // next. The lines after it style the strip with a vertical gradient from
            // LightGoldenrodYellow to a second colour, with non-bold 14-point Arial text.
            popupMenuTool1.Settings.IsSideStripVisible = Infragistics.Win.DefaultableBoolean.True;
            popupMenuTool1.Settings.SideStripText = "MireNix";
            popupMenuTool1.Settings.SideStripAppearance.ForeColor = Color.Black;
            popupMenuTool1.Settings.SideStripAppearance.BackColor = Color.LightGoldenrodYellow;
            popupMenuTool1.Settings.SideStripAppearance.BackColor2 = Color.FromArgb(255, 207, 6);
            popupMenuTool1.Settings.SideStripAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            popupMenuTool1.Settings.SideStripAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
            popupMenuTool1.Settings.SideStripAppearance.FontData.SizeInPoints = 14F;
            popupMenuTool1.Settings.SideStripAppearance.FontData.Name = "Arial";
            // Registration in the root Tools collection must come before adding to a toolbar or
            // menu, because those collections hold instances tied to a root tool with the same
            // key.
            ultraToolbarsManager1.Tools.Add(popupMenuTool1);
            // Because it is added first, File is the leftmost menu on the bar.
            ultraToolbar9.Tools.Add(popupMenuTool1);
            // The New submenu gets only a caption here. Its two buttons are attached further down,
            // once they exist.
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("New");
            popupMenuTool2.SharedProps.Caption = "New";
            ultraToolbarsManager1.Tools.Add(popupMenuTool2);
            // Key and caption differ (UserBlankMasterProject against Use Blank Master Project).
            // The Standard toolbar later finds this tool by the key, so renaming the caption does
            // not affect that lookup.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("UserBlankMasterProject");
            buttonTool1.SharedProps.Caption = "Use Blank Master Project";
            // An integer Image picks an entry by index from the manager's small image list. Every
            // number used this way here depends on that list's order, so reordering the list would
            // silently swap icons.
            buttonTool1.SharedProps.AppearancesSmall.Appearance.Image = 1;
            // The handler is attached to the root tool, so a click on any placement of it raises
            // the same method, whether it sits in a menu or on a toolbar.
            buttonTool1.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.Bt1a_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool1);
            // Second and last item of the New submenu.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("MasterProjectWizard");
            buttonTool2.SharedProps.Caption = "Master Project Wizard";
            buttonTool2.SharedProps.AppearancesSmall.Appearance.Image = 0;
            buttonTool2.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.Bt1c_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool2);
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("OpenMasterProject");
            buttonTool3.SharedProps.Caption = "&Open Master Project...";
            // Ctrl+Shift+O is kept apart from Ctrl+O, which goes to Add Existing Project below.
            // Shortcut is a SharedProps setting, so it belongs to the tool rather than to one
            // placement.
            buttonTool3.SharedProps.Shortcut = Shortcut.CtrlShiftO;
            buttonTool3.SharedProps.AppearancesSmall.Appearance.Image = 6;
            buttonTool3.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.Bt2_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool3);
            // No image index is set, so this item shows as text only.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CloseMasterProject");
            buttonTool4.SharedProps.Caption = "Close Master Project";
            buttonTool4.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.bt2a_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool4);
            // Add New is a second nested popup. Like New, it is filled later, by the AddRange on
            // popupMenuTool3.
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool3 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("AddNew");
            popupMenuTool3.SharedProps.Caption = "Add New";
            ultraToolbarsManager1.Tools.Add(popupMenuTool3);
            // Key AddUserBlankProject. The tool goes into the Add New submenu and, through a key
            // lookup, onto the Standard toolbar.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("AddUserBlankProject");
            buttonTool5.SharedProps.Caption = "Use Blank Project";
            buttonTool5.SharedProps.AppearancesSmall.Appearance.Image = 3;
            buttonTool5.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.Bt10a_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool5);
            // Despite its key, this button sits directly in the File menu, not inside Add New,
            // which receives only buttonTool5 and buttonTool7.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("AddExistingProject");
            buttonTool6.SharedProps.Caption = "Add Existing Project...";
            buttonTool6.SharedProps.Shortcut = Shortcut.CtrlO;
            buttonTool6.SharedProps.AppearancesSmall.Appearance.Image = 21;
            buttonTool6.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.Bt10b_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool6);
            // Second and last item of the Add New submenu.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("NewProjectWizard");
            buttonTool7.SharedProps.Caption = "New Project Wizard";
            buttonTool7.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.Bt10d_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool7);
            // The Close tool is reused in the tree view context menu at the end. Both placements
            // share this caption and handler.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Close");
            buttonTool8.SharedProps.Caption = "&Close";
            buttonTool8.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.Bt3_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool8);
            // Ctrl+S for Save. Save is also placed on the Standard toolbar, where a separator is
            // set before it separately from the one in the File menu.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Save");
            buttonTool9.SharedProps.Caption = "&Save";
            buttonTool9.SharedProps.Shortcut = Shortcut.CtrlS;
            buttonTool9.SharedProps.AppearancesSmall.Appearance.Image = 7;
            buttonTool9.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.Bt4_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool9);
            // The ampersand before A gives Save As its access key within the File menu.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("SaveAs");
            buttonTool10.SharedProps.Caption = "Save &As...";
            buttonTool10.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.Bt5_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool10);
            // Created here but placed as the very last File menu item, after Master Project
            // Properties.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Exit");
            buttonTool11.SharedProps.Caption = "&Exit";
            buttonTool11.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.Bt6_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool11);
            // Page Setup, Print Preview and Print are created here but placed in the File menu's
            // final group, after System Configuration and the hidden Import and Export items.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PageSetup");
            buttonTool12.SharedProps.Caption = "Page Set&up...";
            buttonTool12.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.Bt7a_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool12);
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PrintPreview");
            buttonTool13.SharedProps.Caption = "Print Pre&view";
            buttonTool13.SharedProps.AppearancesSmall.Appearance.Image = 9;
            buttonTool13.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.Bt7_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool13);
            // Shown with both image and caption on the Recalculate toolbar, where it is the only
            // tool. It is never placed in a menu here.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool14 = new Infragistics.Win.UltraWinToolbars.ButtonTool("RecalculateSubMenu");
            buttonTool14.SharedProps.Caption = "Recalculate";
            buttonTool14.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            buttonTool14.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.btRecalculate_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool14);
            // Ctrl+P for Print. Print and Print Preview are also placed on the Standard toolbar,
            // Print first.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool15 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Print");
            buttonTool15.SharedProps.Caption = "&Print...";
            buttonTool15.SharedProps.Shortcut = Shortcut.CtrlP;
            buttonTool15.SharedProps.AppearancesSmall.Appearance.Image = 8;
            buttonTool15.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.Bt8_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool15);
            // The key is Properties while the caption speaks of master project properties. The key
            // is what the File menu separator and the tree menu lookups use.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool16 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Properties");
            buttonTool16.SharedProps.Caption = "Master Project Properties...";
            buttonTool16.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.bt9_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool16);
            // Save All Projects uses Ctrl+Shift+S, the shifted form of Save's Ctrl+S.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool17 = new Infragistics.Win.UltraWinToolbars.ButtonTool("SaveProject");
            buttonTool17.SharedProps.Caption = "Save All Projects";
            buttonTool17.SharedProps.Shortcut = Shortcut.CtrlShiftS;
            buttonTool17.SharedProps.AppearancesSmall.Appearance.Image = 20;
            buttonTool17.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.bt11_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool17);
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool18 = new Infragistics.Win.UltraWinToolbars.ButtonTool("SaveProjectAs");
            buttonTool18.SharedProps.Caption = "Save All Projects As...";
            buttonTool18.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.bt12_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool18);
            // The next seven tools, from Import Cost Centre to Export, each get a caption and a
            // handler but no shortcut or image. They follow Save All Projects As in the File menu.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool19 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ImportCostCentre");
            buttonTool19.SharedProps.Caption = "Import Cost Centre";
            buttonTool19.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.btImportCostCentre_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool19);
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool20 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ExportERP");
            buttonTool20.SharedProps.Caption = "Export Feasibility";
            buttonTool20.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.BtExportERP_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool20);
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool21 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ViewTrade");
            buttonTool21.SharedProps.Caption = "View Trade";
            buttonTool21.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.BtViewTrade_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool21);
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool22 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewCostCentre");
            buttonTool22.SharedProps.Caption = "View Cost Centre";
            buttonTool22.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.btViewCostCentre_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool22);
            // The key starts lower case. Lookups such as the separator flag below must use
            // systemConfiguration exactly as written here.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool23 = new Infragistics.Win.UltraWinToolbars.ButtonTool("systemConfiguration");
            buttonTool23.SharedProps.Caption = "System Configuration";
            buttonTool23.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.btSystemConfiguration_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool23);
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool24 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ImportFiles");
            buttonTool24.SharedProps.Caption = "Import...";
            buttonTool24.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.Bt13a_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool24);
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool25 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ExportFiles");
            buttonTool25.SharedProps.Caption = "Export...";
            buttonTool25.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.bt13b_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool25);
            // The File menu is assembled across several appending calls. Its final order is New,
            // Open Master Project, Close Master Project, Add New, the thirteen tools of the later
            // AddRange, then the print group, with Exit last.
            popupMenuTool1.Tools.Add(popupMenuTool2);
            // New holds Use Blank Master Project, then Master Project Wizard.
            popupMenuTool2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[]{
            buttonTool1,
            buttonTool2});
            // These three follow New at the top of the File menu.
            popupMenuTool1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[]{
            buttonTool3,
            buttonTool4,
            popupMenuTool3});
            // Add New holds Use Blank Project, then New Project Wizard.
            popupMenuTool3.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[]{
            buttonTool5,
            buttonTool7});
            // These thirteen tools follow Add New in exactly this order, which differs from the
            // order they were created in. For example, Save All Projects and Save All Projects As
            // come right after Save As, ahead of Import Cost Centre.
            popupMenuTool1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[]{
            buttonTool6,
            buttonTool8,
            buttonTool9,
            buttonTool10,
            buttonTool17,
            buttonTool18,
            buttonTool19,
            buttonTool20,
            buttonTool21,
            buttonTool22,
            buttonTool23,
            buttonTool24,
            buttonTool25});
            // These lookups run on the File menu's own collection, so they must follow the
            // AddRange that placed the instances. They change SharedProps, so Import and Export
            // end up disabled and hidden wherever they are placed, not only in this menu.
            popupMenuTool1.Tools["ExportFiles"].SharedProps.Enabled = false;
            popupMenuTool1.Tools["ExportFiles"].SharedProps.Visible = false;
            popupMenuTool1.Tools["ImportFiles"].SharedProps.Enabled = false;
            popupMenuTool1.Tools["ImportFiles"].SharedProps.Visible = false;
            // Final File group: Page Setup, Print Preview, Print, Master Project Properties and
            // Exit, in that order.
            popupMenuTool1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[]{
            buttonTool12,
            buttonTool13,
            buttonTool15,
            buttonTool16,
            buttonTool11});
            // Tools by key on the manager returns the root tool, and adding it here creates a new
            // instance on the Recalculate toolbar. The Standard toolbar is filled the same way
            // later.
            ultraToolbar11.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[]{
            ultraToolbarsManager1.Tools["RecalculateSubMenu"]});
            // Disabled through the root tool's SharedProps, so the Recalculate toolbar button
            // starts greyed out until the same property is set back to true.
            ultraToolbarsManager1.Tools["RecalculateSubMenu"].SharedProps.Enabled = false;
            // IsFirstInGroup draws a separator above the item in this menu only. Traced through
            // the File menu, separators fall before Add New, Save, Import Cost Centre, System
            // Configuration, Import, Page Setup, Properties and Exit, which is the last item.
            popupMenuTool1.Tools["AddNew"].InstanceProps.IsFirstInGroup = true;
            popupMenuTool1.Tools["Save"].InstanceProps.IsFirstInGroup = true;
            popupMenuTool1.Tools["Exit"].InstanceProps.IsFirstInGroup = true;
            popupMenuTool1.Tools["ImportCostCentre"].InstanceProps.IsFirstInGroup = true;
            popupMenuTool1.Tools["systemConfiguration"].InstanceProps.IsFirstInGroup = true;
            popupMenuTool1.Tools["ImportFiles"].InstanceProps.IsFirstInGroup = true;
            popupMenuTool1.Tools["PageSetup"].InstanceProps.IsFirstInGroup = true;
            popupMenuTool1.Tools["Properties"].InstanceProps.IsFirstInGroup = true;
            // Edit menu, second on the main bar.
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool4 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("edit_menu");
            popupMenuTool4.SharedProps.Caption = "&Edit";
            ultraToolbarsManager1.Tools.Add(popupMenuTool4);
            ultraToolbar9.Tools.Add(popupMenuTool4);
            // Cut, Copy and Paste are also placed on the Standard toolbar and in the tree context
            // menu, so the Enabled and Visible values given to them below apply in all three
            // places.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool26 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Cut");
            buttonTool26.SharedProps.Caption = "&Cut";
            buttonTool26.SharedProps.Shortcut = Shortcut.CtrlX;
            buttonTool26.SharedProps.AppearancesSmall.Appearance.Image = 12;
            ultraToolbarsManager1.Tools.Add(buttonTool26);
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool27 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Copy");
            buttonTool27.SharedProps.Caption = "&Copy";
            buttonTool27.SharedProps.Shortcut = Shortcut.CtrlC;
            buttonTool27.SharedProps.AppearancesSmall.Appearance.Image = 13;
            ultraToolbarsManager1.Tools.Add(buttonTool27);
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool28 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Paste");
            buttonTool28.SharedProps.Caption = "&Paste";
            buttonTool28.SharedProps.Shortcut = Shortcut.CtrlV;
            buttonTool28.SharedProps.AppearancesSmall.Appearance.Image = 14;
            ultraToolbarsManager1.Tools.Add(buttonTool28);
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool29 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete");
            buttonTool29.SharedProps.Caption = "&Delete";
            buttonTool29.SharedProps.Shortcut = Shortcut.Del;
            buttonTool29.SharedProps.AppearancesSmall.Appearance.Image = 15;
            buttonTool29.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.Bt25_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool29);
            // Ctrl+D duplicates. The tool has its own handler and keeps its default enabled state.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool30 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Duplicate");
            buttonTool30.SharedProps.Caption = "&Duplicate";
            buttonTool30.SharedProps.Shortcut = Shortcut.CtrlD;
            buttonTool30.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.BtnDuplicate_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool30);
            // Ctrl+F for Find. Further down it is explicitly set enabled, unlike most of its
            // neighbours.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool31 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Find");
            buttonTool31.SharedProps.Caption = "&Find...";
            buttonTool31.SharedProps.AppearancesSmall.Appearance.Image = 17;
            buttonTool31.SharedProps.Shortcut = Shortcut.CtrlF;
            buttonTool31.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.Bt27_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool31);
            // Replace has a caption with its access key on the second letter, and nothing else.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool32 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Replace");
            buttonTool32.SharedProps.Caption = "R&eplace...";
            ultraToolbarsManager1.Tools.Add(buttonTool32);
            // Edit menu order follows this array: Cut, Copy, Paste, Delete, Duplicate, Find,
            // Replace.
            popupMenuTool4.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[]{
            buttonTool26,
            buttonTool27,
            buttonTool28,
            buttonTool29,
            buttonTool30,
            buttonTool31,
            buttonTool32});
            // Separators above Cut, Delete and Find split the menu into three groups: clipboard,
            // Delete with Duplicate, and Find with Replace.
            popupMenuTool4.Tools["Cut"].InstanceProps.IsFirstInGroup = true;
            popupMenuTool4.Tools["Delete"].InstanceProps.IsFirstInGroup = true;
            popupMenuTool4.Tools["Find"].InstanceProps.IsFirstInGroup = true;
            // These settings go through the local variables, which hold the root tools, so they
            // work the same as a key lookup in the manager. Cut, Copy, Paste and Replace end up
            // disabled and hidden. Find is enabled, and Delete and Duplicate keep the state they
            // were created with.
            buttonTool26.SharedProps.Enabled = false;
            buttonTool27.SharedProps.Enabled = false;
            buttonTool28.SharedProps.Enabled = false;
            buttonTool31.SharedProps.Enabled = true;
            buttonTool32.SharedProps.Enabled = false;
            buttonTool26.SharedProps.Visible = false;
            buttonTool27.SharedProps.Visible = false;
            buttonTool28.SharedProps.Visible = false;
            buttonTool32.SharedProps.Visible = false;
            // View menu, third on the main bar.
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool5 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("view_menu");
            popupMenuTool5.SharedProps.Caption = "&View";
            ultraToolbarsManager1.Tools.Add(popupMenuTool5);
            ultraToolbar9.Tools.Add(popupMenuTool5);
            // Graph, Cash Flow, Gantt and Reports are nested popups, each registered with the
            // manager.
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool6 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ViewGraph");
            popupMenuTool6.SharedProps.Caption = "Graph";
            ultraToolbarsManager1.Tools.Add(popupMenuTool6);
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool7 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ViewCashFlow");
            popupMenuTool7.SharedProps.Caption = "Cash Flow";
            ultraToolbarsManager1.Tools.Add(popupMenuTool7);
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool8 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ViewGantt");
            popupMenuTool8.SharedProps.Caption = "Gantt";
            ultraToolbarsManager1.Tools.Add(popupMenuTool8);
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool9 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ViewReport");
            popupMenuTool9.SharedProps.Caption = "Reports";
            ultraToolbarsManager1.Tools.Add(popupMenuTool9);
            // A StateButtonTool keeps a Checked flag. DisplayCheckmark shows that flag as a tick
            // beside the caption in a menu. This one starts checked and is the only item under
            // Graph.
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool1 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewGraphNCFAF");
            stateButtonTool1.SharedProps.Caption = "Net Cash Flow After Finance";
            stateButtonTool1.Checked = true;
            stateButtonTool1.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
            ultraToolbarsManager1.Tools.Add(stateButtonTool1);
            // The four cash flow period buttons (Monthly, Quarterly, Biannually, Yearly) each have
            // their own handler, and none starts checked.
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewCashFlowMonthly");
            stateButtonTool2.SharedProps.Caption = "Monthly";
            stateButtonTool2.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
            stateButtonTool2.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.bt42a_ToolClick);
            ultraToolbarsManager1.Tools.Add(stateButtonTool2);
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool3 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewCashFlowQuarterly");
            stateButtonTool3.SharedProps.Caption = "Quarterly";
            stateButtonTool3.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
            stateButtonTool3.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.bt42b_ToolClick);
            ultraToolbarsManager1.Tools.Add(stateButtonTool3);
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool4 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewCashFlowBiannually");
            stateButtonTool4.SharedProps.Caption = "Biannually";
            stateButtonTool4.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
            stateButtonTool4.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.bt42c_ToolClick);
            ultraToolbarsManager1.Tools.Add(stateButtonTool4);
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool5 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewCashFlowYearly");
            stateButtonTool5.SharedProps.Caption = "Yearly";
            stateButtonTool5.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
            stateButtonTool5.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.bt42d_ToolClick);
            ultraToolbarsManager1.Tools.Add(stateButtonTool5);
            // Five Gantt period buttons follow, Day through Year. Only Month starts checked.
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool6 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewGanttDay");
            stateButtonTool6.SharedProps.Caption = "Day";
            stateButtonTool6.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
            ultraToolbarsManager1.Tools.Add(stateButtonTool6);
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool7 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewGanttWeek");
            stateButtonTool7.SharedProps.Caption = "Week";
            stateButtonTool7.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
            ultraToolbarsManager1.Tools.Add(stateButtonTool7);
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool8 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewGanttMonth");
            stateButtonTool8.SharedProps.Caption = "Month";
            stateButtonTool8.Checked = true;
            stateButtonTool8.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
            ultraToolbarsManager1.Tools.Add(stateButtonTool8);
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool9 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewGanttQuarter");
            stateButtonTool9.SharedProps.Caption = "Quarter";
            stateButtonTool9.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
            ultraToolbarsManager1.Tools.Add(stateButtonTool9);
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool10 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewGanttYear");
            stateButtonTool10.SharedProps.Caption = "Year";
            stateButtonTool10.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
            ultraToolbarsManager1.Tools.Add(stateButtonTool10);
            // Project Summary Report is a plain button and the only item in the Reports popup.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool33 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewReportProjectSummary");
            buttonTool33.SharedProps.Caption = "Project Summary Report";
            buttonTool33.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.Bt44b_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool33);
            // Filling alternates between the View menu and its submenus. The final View order is
            // Graph, Cash Flow, Reports.
            popupMenuTool5.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[]{popupMenuTool6});
            popupMenuTool6.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[]{stateButtonTool1});
            popupMenuTool5.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[]{popupMenuTool7});
            popupMenuTool7.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[]{
            stateButtonTool2,
            stateButtonTool3,
            stateButtonTool4,
            stateButtonTool5});
            popupMenuTool5.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[]{popupMenuTool9});
            popupMenuTool9.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[]{buttonTool33});
            // An option set makes its state buttons mutually exclusive: checking one clears the
            // others. The false argument is AllowAllUp, so the checked button cannot be clicked
            // back to leave none checked. Tools join by key, so each string must match a key
            // registered above exactly.
            ultraToolbarsManager1.OptionSets.Add(false, "gantt");
            ultraToolbarsManager1.OptionSets["gantt"].Tools.AddToolRange(new string[] {
            "viewGanttDay",
            "viewGanttWeek",
            "viewGanttMonth",
            "viewGanttQuarter",
            "viewGanttYear"});
            // The same rule applies to the cash flow periods. For example, choosing Quarterly
            // while Monthly is checked unchecks Monthly.
            ultraToolbarsManager1.OptionSets.Add(false, "dcf");
            ultraToolbarsManager1.OptionSets["dcf"].Tools.AddToolRange(new string[] {
            "viewCashFlowMonthly",
            "viewCashFlowQuarterly",
            "viewCashFlowBiannually",
            "viewCashFlowYearly"});
            // Separator above Reports in the View menu.
            popupMenuTool5.Tools["ViewReport"].InstanceProps.IsFirstInGroup = true;
            // Key insert_menu, caption Project. This is the fourth menu on the bar.
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool11 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("insert_menu");
            popupMenuTool11.SharedProps.Caption = "&Project";
            ultraToolbarsManager1.Tools.Add(popupMenuTool11);
            ultraToolbar9.Tools.Add(popupMenuTool11);
            // Trade is placed in the Project menu at once, so it comes first, ahead of everything
            // in the later AddRange.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool34 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Trade");
            buttonTool34.SharedProps.Caption = "&Trade";
            // Ctrl+Insert for Trade and plain Insert for Transaction. Both use the same image
            // index, and Trade also gets its access key from the T.
            buttonTool34.SharedProps.Shortcut = Shortcut.CtrlIns;
            buttonTool34.SharedProps.AppearancesSmall.Appearance.Image = 26;
            buttonTool34.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.Bt70_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool34);
            popupMenuTool11.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[]{buttonTool34});
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool35 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Transaction");
            buttonTool35.SharedProps.Caption = "&Transaction";
            buttonTool35.SharedProps.Shortcut = Shortcut.Ins;
            buttonTool35.SharedProps.AppearancesSmall.Appearance.Image = 26;
            buttonTool35.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.Bt60_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool35);
            // Comments is placed near the end of the Project menu and starts disabled.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool36 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Comments");
            buttonTool36.SharedProps.Caption = "&Comments";
            buttonTool36.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.bt61_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool36);
            // The Finance popup holds New Syndicate, then New Loan.
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool12 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("viewFinancing");
            popupMenuTool12.SharedProps.Caption = "Finance";
            ultraToolbarsManager1.Tools.Add(popupMenuTool12);
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool37 = new Infragistics.Win.UltraWinToolbars.ButtonTool("NewSyndicate");
            buttonTool37.SharedProps.Caption = "New Syndicate...";
            buttonTool37.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.bt62_1_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool37);
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool38 = new Infragistics.Win.UltraWinToolbars.ButtonTool("NewLoan");
            buttonTool38.SharedProps.Caption = "New Loan...";
            buttonTool38.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.Bt62_2_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool38);
            popupMenuTool12.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[]{
            buttonTool37,
            buttonTool38});
            // Goals is a plain button despite the ellipsis, and it starts disabled.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool39 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewGoals");
            buttonTool39.SharedProps.Caption = "Goals...";
            buttonTool39.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.bt63_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool39);
            // Rates is a popup despite the ellipsis in its caption. Its items are Rates Wizard,
            // then Rates Profile.
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool13 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("viewRates");
            popupMenuTool13.SharedProps.Caption = "Rates...";
            ultraToolbarsManager1.Tools.Add(popupMenuTool13);
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool40 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewRatesWizard");
            buttonTool40.SharedProps.Caption = "Rates Wizard";
            buttonTool40.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.bt64_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool40);
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool41 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewRateProfile");
            buttonTool41.SharedProps.Caption = "Rates Profile";
            buttonTool41.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.bt64a_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool41);
            popupMenuTool13.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[]{
            buttonTool40,
            buttonTool41});
            // States or Regions and Cash Accounts are plain buttons that both start disabled.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool42 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewStates");
            buttonTool42.SharedProps.Caption = "States or Regions...";
            buttonTool42.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.bt65_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool42);
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool43 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewCashAccounts");
            buttonTool43.SharedProps.Caption = "Cash Accounts...";
            buttonTool43.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.bt66_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool43);
            // Edit Report Setup Titles is the last Project item and starts disabled.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool44 = new Infragistics.Win.UltraWinToolbars.ButtonTool("EditReportSetupTitles");
            buttonTool44.SharedProps.Caption = "Edit Report Setup Titles";
            buttonTool44.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.bt67_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool44);
            // Project menu order after Trade: Transaction, Finance, Goals, Rates, States or
            // Regions, Cash Accounts, Comments, Edit Report Setup Titles.
            popupMenuTool11.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[]{
            buttonTool35,
            popupMenuTool12,
            buttonTool39,
            popupMenuTool13,
            buttonTool42,
            buttonTool43,
            buttonTool36,
            buttonTool44});
            // Separators split the Project menu into Trade with Transaction, Finance through
            // States or Regions, Cash Accounts, Comments, and Edit Report Setup Titles.
            popupMenuTool11.Tools["viewFinancing"].InstanceProps.IsFirstInGroup = true;
            popupMenuTool11.Tools["viewCashAccounts"].InstanceProps.IsFirstInGroup = true;
            popupMenuTool11.Tools["Comments"].InstanceProps.IsFirstInGroup = true;
            popupMenuTool11.Tools["EditReportSetupTitles"].InstanceProps.IsFirstInGroup = true;
            // Five Project items start disabled through SharedProps: Comments, Goals, States or
            // Regions, Cash Accounts and Edit Report Setup Titles. Trade, Transaction and the two
            // popups stay enabled.
            buttonTool36.SharedProps.Enabled = false;
            buttonTool39.SharedProps.Enabled = false;
            buttonTool42.SharedProps.Enabled = false;
            buttonTool43.SharedProps.Enabled = false;
            buttonTool44.SharedProps.Enabled = false;
            // Tools menu, fifth on the bar.
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool14 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("tools_menu");
            popupMenuTool14.SharedProps.Caption = "&Tools";
            ultraToolbarsManager1.Tools.Add(popupMenuTool14);
            ultraToolbar9.Tools.Add(popupMenuTool14);
            // F9, Shift+F9 and Ctrl+Shift+F9 go to Recalculate, Recalculate All and Refresh
            // windows, each with its own handler.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool45 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Recalculate");
            buttonTool45.SharedProps.Caption = "&Recalculate";
            buttonTool45.SharedProps.Shortcut = Shortcut.F9;
            buttonTool45.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.bt100_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool45);
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool46 = new Infragistics.Win.UltraWinToolbars.ButtonTool("RecalculateAll");
            buttonTool46.SharedProps.Caption = "Re&calculate All";
            buttonTool46.SharedProps.Shortcut = Shortcut.ShiftF9;
            buttonTool46.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.bt101_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool46);
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool47 = new Infragistics.Win.UltraWinToolbars.ButtonTool("RefreshWindows");
            buttonTool47.SharedProps.Caption = "Refresh windows";
            buttonTool47.SharedProps.Shortcut = Shortcut.CtrlShiftF9;
            buttonTool47.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.bt102_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool47);
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool48 = new Infragistics.Win.UltraWinToolbars.ButtonTool("RebuiltAllReports");
            buttonTool48.SharedProps.Caption = "Rebuilt All Reports";
            // Hidden through SharedProps from creation, so it stays hidden in the Tools menu even
            // though a separator flag is set on its instance there.
            buttonTool48.SharedProps.Visible = false;
            buttonTool48.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.Bt103_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool48);
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool49 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ExportToExcel");
            buttonTool49.SharedProps.Caption = "Export Grid to Excel";
            buttonTool49.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.Bt104_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool49);
            // Tools menu order: Rebuilt All Reports, then Export Grid to Excel.
            popupMenuTool14.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[]{
            buttonTool48,
            buttonTool49});
            popupMenuTool14.Tools["RebuiltAllReports"].InstanceProps.IsFirstInGroup = true;
            // Window menu, sixth on the bar.
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool15 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("window_menu");
            popupMenuTool15.SharedProps.Caption = "&Window";
            ultraToolbarsManager1.Tools.Add(popupMenuTool15);
            ultraToolbar9.Tools.Add(popupMenuTool15);
            // MdiWindowListTool is filled at run time with the form's open MDI child windows, so
            // this menu needs no other item. Its click handler is attached like any other tool's.
            Infragistics.Win.UltraWinToolbars.MdiWindowListTool mdiWindowListTool1 = new Infragistics.Win.UltraWinToolbars.MdiWindowListTool("mdiWindow");
            mdiWindowListTool1.SharedProps.Caption = "&mdiWindow";
            mdiWindowListTool1.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.mdiWindow_ToolClick);
            ultraToolbarsManager1.Tools.Add(mdiWindowListTool1);
            popupMenuTool15.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[]{mdiWindowListTool1});
            // Help menu, last on the main bar.
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool16 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("help_menu");
            popupMenuTool16.SharedProps.Caption = "&Help";
            ultraToolbarsManager1.Tools.Add(popupMenuTool16);
            ultraToolbar9.Tools.Add(popupMenuTool16);
            // The key AboutCalmevia and the caption "About Brivero" differ. Lookups use the key, so
            // changing only the caption is enough to rename the item.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool50 = new Infragistics.Win.UltraWinToolbars.ButtonTool("AboutCalmevia");
            buttonTool50.SharedProps.Caption = "About Brivero";
            buttonTool50.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.bt201_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool50);
            // User Guide follows About in the Help menu.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool51 = new Infragistics.Win.UltraWinToolbars.ButtonTool("UserGuide");
            buttonTool51.SharedProps.Caption = "User Guide";
            buttonTool51.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.Bt203_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool51);
            popupMenuTool16.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[]{
            buttonTool50,
            buttonTool51});
            // Separator flag on the first Help item.
            popupMenuTool16.Tools["AboutCalmevia"].InstanceProps.IsFirstInGroup = true;
            // Fills the Standard toolbar by looking up root tools by key: Use Blank Master
            // Project, Open Master Project, Use Blank Project, Add Existing Project, Save, Print,
            // Print Preview, Cut, Copy, Paste. Each key must match one registered above exactly.
            ultraToolbar10.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[]{
            ultraToolbarsManager1.Tools["UserBlankMasterProject"],
            ultraToolbarsManager1.Tools["OpenMasterProject"],
            ultraToolbarsManager1.Tools["AddUserBlankProject"],
            ultraToolbarsManager1.Tools["AddExistingProject"],
            ultraToolbarsManager1.Tools["Save"],
            ultraToolbarsManager1.Tools["Print"],
            ultraToolbarsManager1.Tools["PrintPreview"],
            ultraToolbarsManager1.Tools["Cut"],
            ultraToolbarsManager1.Tools["Copy"],
            ultraToolbarsManager1.Tools["Paste"]});
            // Separators on these toolbar instances give three groups: the four new and open
            // buttons, Save with the print pair, and the clipboard trio, which the Edit settings
            // leave disabled and hidden.
            ultraToolbar10.Tools["Save"].InstanceProps.IsFirstInGroup = true;
            ultraToolbar10.Tools["Cut"].InstanceProps.IsFirstInGroup = true;
            // The tree context menu is filled before it is registered with the manager. All of its
            // tools are already registered, and the menu itself is registered just before
            // SetContextMenuUltra, which finds it by key.
            Infragistics.Win.UltraWinToolbars.PopupMenuTool treeMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("treeMenu");
            // Open Display is the only tool created just for the context menu, with its own image
            // and handler.
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool52 = new Infragistics.Win.UltraWinToolbars.ButtonTool("openForm");
            buttonTool52.SharedProps.Caption = "Open Display";
            buttonTool52.SharedProps.AppearancesSmall.Appearance.Image = 25;
            buttonTool52.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.Cntxtbt1_ToolClick);
            ultraToolbarsManager1.Tools.Add(buttonTool52);
            // Tree menu order: Open Display, Close, Cut, Copy, Paste, Delete, Master Project
            // Properties. Reusing root tools means these items share captions, shortcuts, handlers
            // and the disabled, hidden state of Cut, Copy and Paste with their other placements.
            treeMenu.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[]{
            buttonTool52,
            buttonTool8,
            buttonTool26,
            buttonTool27,
            buttonTool28,
            buttonTool29,
            buttonTool16});
            // Separators above Cut and Properties set the clipboard and delete items apart from
            // Open Display with Close, and from Properties.
            treeMenu.Tools["Cut"].InstanceProps.IsFirstInGroup = true;
            treeMenu.Tools["Properties"].InstanceProps.IsFirstInGroup = true;
            // Registration has to come before the next call, which refers to the menu only by its
            // key.
            ultraToolbarsManager1.Tools.Add(treeMenu);
            // Binds treeMenu as treeView's context menu, so right-clicking the tree shows it.
            ultraToolbarsManager1.SetContextMenuUltra(this.treeView, "treeMenu");
        }
    }
}
