/*
 * Lets the property grid switch a cost property between kinds of cost calculation by picking a
 * label. GetStandardValues offers eight labels built from CommonSettings.strDOLLAR and fixed text,
 * and ConvertFrom matches the picked label and returns a new cost object of the matching class.
 * Each pick therefore yields a fresh object rather than altering the existing one.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

using MireNix.Model;

namespace MireNix.Base
{
    /// <summary>
    /// As an ExpandableObjectConverter it also lets the grid expand the chosen cost so its own
    /// properties can be edited.
    /// </summary>
    class CostDropDownConverter : ExpandableObjectConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection
                   GetStandardValues(ITypeDescriptorContext context)
        {
            try
            {
                // The array order is the order the drop-down shows. "Capitalisation Rate" is
                // accepted by ConvertFrom but not listed here, so it is reached only by typing it.
                return new StandardValuesCollection(
                    new string[] {
                        CommonSettings.strDOLLAR, CommonSettings.strDOLLAR+"/unit", 
                        CommonSettings.strDOLLAR+"/sqm", "% of", "Duty", 
                        CommonSettings.strDOLLAR+" x L", CommonSettings.strDOLLAR+" x L x W", 
                        CommonSettings.strDOLLAR+" x L x W x H" 
                    });
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot convert: " + ex.Message);
                return null;
            }
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
        {
            try
            {       
                // Accepting string is what lets the grid route the picked label to ConvertFrom.
                if (t == typeof(string))
                    return true;
                return base.CanConvertFrom(context, t);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot convert: " + ex.Message);
                return false;
            }
        }

        public override object ConvertFrom(ITypeDescriptorContext context,
                                           System.Globalization.CultureInfo culture, object value)
        {
            try
            {
                if (value is string)
                {
                    try
                    {
                        string costtype = value.ToString();
                        // Matching is exact, case-sensitive equality against the same text the
                        // list is built from, so the list and this chain must change together;
                        // text that matches no label, including an empty string, yields a plain
                        // CostDollar instead of an error.
                        if (costtype == CommonSettings.strDOLLAR)
                        {
                            CostDollar costDollar = new CostDollar();
                            return costDollar;
                        }
                        else if (costtype == CommonSettings.strDOLLAR + "/unit")
                        {
                            CostUnit costUnit = new CostUnit();
                            return costUnit;
                        }
                        else if (costtype == CommonSettings.strDOLLAR + "/sqm")
                        {
                            CostArea costArea = new CostArea();
                            return costArea;
                        }
                        else if (costtype == "% of")
                        {
                            CostPercentageOf costPercentageOf = new CostPercentageOf();
                            return costPercentageOf;
                        }
                        else if (costtype == "Duty")
                        {
                            CostDutyCalculation costDutyCalculation = new CostDutyCalculation();
                            return costDutyCalculation;
                        }
                        else if (costtype == CommonSettings.strDOLLAR + " x L")
                        {
                            CostLength costlength = new CostLength();
                            return costlength;
                        }
                        else if (costtype == CommonSettings.strDOLLAR + " x L x W")
                        {
                            CostLengthWidth costLengthWidth = new CostLengthWidth();
                            return costLengthWidth;
                        }
                        else if (costtype == CommonSettings.strDOLLAR + " x L x W x H")
                        {
                            CostLengthWidthHeight costLengthWidthHeight = new CostLengthWidthHeight();
                            return costLengthWidthHeight;
                        }
                        else if (costtype == "Capitalisation Rate")
                        {
                            CostCapitalisationRate capitalisationRate = new CostCapitalisationRate();
                            return capitalisationRate;
                        }
                        else
                            return new CostDollar();

                    }
                    catch
                    {
                    }
                    // Reached only if constructing a cost object throws; the outer catch then
                    // shows the message and returns null rather than rethrowing.
                    throw new ArgumentException(
                        "Can not convert '" + (string)value + "' to type Account");
                }
                // Non-string values go to the ExpandableObjectConverter base.
                return base.ConvertFrom(context, culture, value);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot convert: " + ex.Message);
                return null;
            }
        }

    }
}
