/*
 * Turns form selections into index strings and reads "+"-separated values out of tagged strings.
 * GetList maps a combo box's text, or every list box item, to its position among cost-centre type
 * names filtered by a keyword. SplitMapper pulls the section after a type tag. Errors are logged,
 * not thrown.
 */
#region
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using MireNix.Helper;
using MireNix.Views;
#endregion

namespace MireNix.Base
{
    [Serializable]
    class ClsCommonFunction
    {
        public String GetList(Control c, string keyWord)
        {
            string str = "";
            try
            {
                if (c.GetType() == typeof(ComboBox))
                {
                    if (c.Text != "")
                    {
                        str = GetIndex(c.Text, keyWord).ToString();
                    }
                    else
                    {
                        // These two combo boxes may be left empty and return "". Any other empty
                        // combo box warns the user and returns the literal text "null", so callers
                        // can tell the two apart.
                        if (c.Name.Equals("cmbRentalIncome") || c.Name.Equals("cmbRentalCost"))
                        {
                            return str;
                        }
                        MessageBox.Show("Please Select one from the list", "Brivero Data Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        c.Focus();
                        return "null";
                    }
                }
                else
                {
                    if (c.GetType() == typeof(ListBox))
                    {
                        // The loop counts from 1 so a "+" goes only between items. For example,
                        // indexes 2, 0 and 5 give "2+0+5". An empty list box gives "".
                        for (int i = 1; i <= ((ListBox)c).Items.Count; i++)
                        {
                            str = str + GetIndex(((ListBox)c).Items[i - 1].ToString(), keyWord);
                            str = str + ((i < ((ListBox)c).Items.Count) ? "+" : "");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("clsCommonFunction.getList(Control c, string keyWord)", ex);
            }
            return str;
        }
        private int GetIndex(string x, string keyWord)
        {
            try
            {
                DataRow[] dtFilter = BriveroState.Instance.dtCostCentre.Select(CommonSettings.GetFilterExpression(keyWord), "class_code ASC");
                CostCenterFunc dt = new CostCenterFunc();
                return dt.GetDistictColumn(dtFilter, "type_name").IndexOf(x);
            }
            catch (Exception ex)
            {
                Logger.Error("clsCommonFunction.getIndex(string x, string keyWord)", ex);
                return -1;
            }
        }
        public ArrayList SplitMapper(string source, string type)
        {
            try
            {
                string ss = source.Substring(source.IndexOf(type)); // from index of type to remained letter in the same string(ss)
                ss = ss.Substring(0, ss.IndexOf("~"));
                // This skips the tag and one separator character. For example, source "A:1+2~B:3~"
                // with type "A" gives "A:1+2~B:3~", then "A:1+2", then "1+2". If the tag or a
                // following "~" is missing, Substring throws and the method returns null.
                ss = ss.Substring(type.Length + 1, ss.Length - (type.Length + 1));


                ArrayList chars = new ArrayList();
                foreach (string st in ss.Split('+'))
                {
                    // Empty pieces are dropped, so "1++2" gives two entries.
                    if (st.Length > 0)
                    {
                        chars.Add(st);
                    }
                }
                return chars;
            }
            catch (Exception ex)
            {
                Logger.Error("clsCommonFunction.splitMapper(string source, string type)", ex);
                return null;
            }
        }
    }
}
