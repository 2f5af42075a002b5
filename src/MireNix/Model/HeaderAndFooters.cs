/*
 * Holds six text slots (left, centre and right for a header and for a footer) as editable
 * properties. The read-only Header and Footer properties, hidden from property browsing, join each
 * group of three into one tab-separated string. The result does not depend on the order in which
 * the slots are set.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing.Design;
using System.Drawing.Imaging;
using MireNix.Base;

namespace MireNix.Model
{
    [Serializable()]
    [Description("Defines header and footer displayes.")]
    [CategoryAttribute("View")]
    [TypeConverter(typeof(BriveroDCFConverter))]
    public class HeaderAndFooters : BriveroBaseClass
    {
        /// <summary>
        /// Each slot starts empty, so the joining getters see zero length and skip it until a value
        /// is set.
        /// </summary>
        private string headerL = "";
        private string headerC = "";
        private string headerR = "";
        private string footerL = "";
        private string footerC = "";
        private string footerR = "";

        public HeaderAndFooters()
        {
        }

        public string HeaderLeft
        {
            get { return headerL; }
            set { headerL = value; }
        }

        public string HeaderCentre
        {
            get { return headerC; }
            set { headerC = value; }
        }

        public string HeaderRight
        {
            get { return headerR; }
            set { headerR = value; }
        }

        public string FooterLeft
        {
            get { return footerL; }
            set { footerL = value; }
        }

        public string FooterCentre
        {
            get { return footerC; }
            set { footerC = value; }
        }

        public string FooterRight
        {
            get { return footerR; }
            set { footerR = value; }
        }

        [Browsable(false)]
        public string Header
        {
            get
            {
                // Left text gets a tab after it only when present; e.g. left "A", centre "", right
                // "B" gives "A" plus tab, then tab plus "B", so "A\t\tB".
                string retVal = "";
                if (headerL.Length > 0)
                {
                    retVal = headerL + "\t";
                }
                if (headerC.Length > 0)
                {
                    retVal = retVal + headerC;
                }
                // Right text always gets a leading tab, so right "B" alone yields a single tab
                // then "B".
                if (headerR.Length > 0)
                {
                    retVal = retVal + "\t" + headerR;
                }
                return retVal;
            }
        }

        [Browsable(false)]
        public string Footer
        {
            get
            {
                // Built the same way as Header, from the three footer slots.
                string retVal = "";
                if (footerL.Length > 0)
                {
                    retVal = footerL + "\t";
                }
                if (footerC.Length > 0)
                {
                    retVal = retVal + footerC;
                }
                if (footerR.Length > 0)
                {
                    retVal = retVal + "\t" + footerR;
                }
                return retVal;
            }
        }
    }
}
