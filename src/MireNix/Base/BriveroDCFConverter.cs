/*
 * Holds display helpers for the property grid. A converter turns goals, transactions and other
 * model items into one-line summaries, and a subclass also orders expanded sub-properties by a
 * PropertyOrderAttribute value. Three UI type editors follow: one shows no button, one opens a
 * wizard and returns the item it creates, and one opens a relationship dialog for a percentage-of
 * cost and, on OK, recalculates the cost's parent. The grid calls GetEditStyle to pick the kind of
 * editor and EditValue when the user invokes it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

using Brivero.DCF;
using MireNix.Model;
using Brivero;

namespace MireNix.Base
{
    class BriveroDCFConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// Only conversions to string produce text; any other destination type, and any value not
        /// matched below, yields an empty string rather than a call to the base converter.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context,
                                         System.Globalization.CultureInfo culture,
                                         object value, Type destType)
        {
            try
            {
                if (destType == typeof(String) && value is GoalBase)
                {
                    // Each goal subtype uses its own ToString; a GoalBase of another subtype falls
                    // through to the later checks.
                    if (value is GoalDollar)
                    {
                        return ((GoalDollar)value).ToString();
                    }
                    if (value is GoalPercentage)
                    {
                        return ((GoalPercentage)value).ToString();
                    }
                    if (value is GoalRatio)
                    {
                        return ((GoalRatio)value).ToString();
                    }
                }
                if (destType == typeof(String) && value is Transaction)
                {
                    Transaction trans = (Transaction)value;
                    // A null description passes this test and makes Contains throw, which the
                    // catch turns into a message box and an empty string.
                    if (trans.Description != "")
                    {

                        // Example: description "Site works~x" with a cost total of 1500 shows
                        // "Site works - " followed by 1500 formatted as currency in the current
                        // culture; text from the first '~' on is dropped.
                        if (trans.Description.Contains("~"))
                            return trans.Description.Substring(0, trans.Description.IndexOf('~')) + " - " + trans.Cost.Total().ToString("C");
                        else
                            return trans.Description + " - " + trans.Cost.Total().ToString("C");
                    }
                    // With an empty description only the cost total is shown.
                    return "Total: " + trans.Cost.Total().ToString("C");
                }

                // This check comes before the BriveroBaseItemClass one, so a TaxGST shows blank
                // text even if it also falls under that type.
                if (destType == typeof(String) && value is TaxGST)
                {
                    return "";
                }

                if (destType == typeof(String) && value is BriveroBaseItemClass)
                {
                    return ((BriveroBaseItemClass)value).Description.ToString();
                }
                return "";

            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot convert: " + ex.Message);
                return "";
            }
        }
    }


    /// <summary>
    /// Shares the summary text of its base converter but lists expanded child properties in an
    /// explicit order.
    /// </summary>
    class PropertyOrderConvert : BriveroDCFConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Builds a name and order pair for every property, sorts the pairs, then has the
            // descriptor collection sort itself by the resulting name list; ties between equal
            // orders are settled by PropertyOrderPair's own comparison.
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(value, attributes);
            ArrayList orderedProperties = new ArrayList();
            foreach (PropertyDescriptor pd in pdc)
            {
                Attribute attribute = pd.Attributes[typeof(PropertyOrderAttribute)];
                if (attribute != null)
                {
                    PropertyOrderAttribute poa = (PropertyOrderAttribute)attribute;
                    orderedProperties.Add(new PropertyOrderPair(pd.Name, poa.Order));
                }
                else
                {
                    // Properties without the attribute get order 0, so they sort alongside any
                    // property explicitly marked 0.
                    orderedProperties.Add(new PropertyOrderPair(pd.Name, 0));
                }
            }
            orderedProperties.Sort();
            ArrayList propertyNames = new ArrayList();
            foreach (PropertyOrderPair pop in orderedProperties)
            {
                propertyNames.Add(pop.Name);
            }
            // Sort with a name array places those names in the array's order and returns a new
            // collection, leaving pdc unchanged.
            return pdc.Sort((string[])propertyNames.ToArray(typeof(string)));
        }
    }
    
    class NoneUITypeEditor : UITypeEditor
    {

        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {

            // None means this editor adds no button or drop-down arrow to the grid row.
            return UITypeEditorEditStyle.None;

        }


    }
    
    class WizardMasterProject : UITypeEditor
    {
        MireNix.Views.ViewWizard viewWizard;
        public WizardMasterProject()
        {
        }

        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {

            // Modal makes the grid show an ellipsis button that calls EditValue.
            return UITypeEditorEditStyle.Modal;

        }

        public override object EditValue(ITypeDescriptorContext context,
                                 IServiceProvider provider, object value)
        {

            try
            {
                // A new wizard is built for each edit, in master project style, with a null second
                // argument.
                viewWizard = new MireNix.Views.ViewWizard(WizardStyleEnum.MasterProject, null);


                // Only an OK result replaces the value with the wizard's created item; any other
                // result returns the old value unchanged.
                if (viewWizard.ShowDialog() == DialogResult.OK)
                {
                    value = viewWizard.itemCreated;
                }
                viewWizard.Dispose();

                return value;
            }
            catch (Exception ex)
            {
                // On an exception the grid receives null instead of the old value.
                MessageBox.Show("Cannot convert: " + ex.Message);
                return null;
            }
        }
    }


    class RelationShipEditor : UITypeEditor
    {
        MireNix.Views.ViewRelationShip viewRelationShip;
        public RelationShipEditor()
        {

        }

        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {

            return UITypeEditorEditStyle.Modal;

        }

        public override object EditValue(ITypeDescriptorContext context,
                                 IServiceProvider provider, object value)
        {

            try
            {
                // The context instance must be a CostPercentageOf or this cast throws into the
                // catch. The root comes from rootParent, or else from Parent, stepping past a Loan
                // to the loan's RootParent.
                object rootParent = ((CostPercentageOf)context.Instance).rootParent;
                if (rootParent == null )
                {
                    if (((CostPercentageOf)context.Instance).Parent != null)
                    {
                        rootParent = ((CostPercentageOf)context.Instance).Parent;
                        rootParent = rootParent is Loan ? ((Loan)rootParent).RootParent : rootParent;
                    }
                }
                Project rootProject = null;
                // If the root is not a Project, rootProject stays null and is passed to the dialog
                // as null.
                if (rootParent is Project)
                {
                    // if its a project
                    rootProject = (Project)rootParent;
                }

                Cost cost = (Cost)context.Instance;


                // This reads parent, a separate member from the Parent used for the root above.
                object costRepaymentParent = ((CostPercentageOf)context.Instance).parent;
                // if the percentage of cost is from a loan
                if (costRepaymentParent != null)
                {
                    // Loan repayments get a Revenue-only relationship view; every other case,
                    // including no parent, gets Both.
                    if (costRepaymentParent is LoanRepayment)
                    {
                        viewRelationShip = new Views.ViewRelationShip(rootProject, cost, RelationShipDisplayEnum.Revenue);
                    }
                    else
                        viewRelationShip = new Views.ViewRelationShip(rootProject, cost, RelationShipDisplayEnum.Both);
                }
                else
                {
                    viewRelationShip = new Views.ViewRelationShip(rootProject, cost, RelationShipDisplayEnum.Both);
                }
                // On OK the cost's parent recalculates so figures that depend on the relationship
                // refresh; a null parent skips this.
                if (viewRelationShip.ShowDialog() == DialogResult.OK && cost.parent != null)
                {
                    ((BriveroBaseClass)cost.parent).Calculate();
                }
                viewRelationShip.Dispose();
                // The value is returned as passed in for any dialog result, so the property keeps
                // referring to the same cost object.
                return value;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot convert: " + ex.Message);
                // Unlike the wizard editor, an error here keeps the old value instead of returning
                // null.
                return value;
            }
        }
    }
}
