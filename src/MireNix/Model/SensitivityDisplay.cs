using System;
using System.ComponentModel;
using Brivero;

namespace MireNix.Model
{
    [Serializable()]
    public class SensitivityDisplay : SensitivityBase
    {
        /// <summary>
        /// A new display reports net present value after finance until another line is chosen.
        /// </summary>
        protected SensitivitySelectionEnum displayLine = SensitivitySelectionEnum.Net_Present_Value_After_Finance;

        public SensitivityDisplay()
        {

        }

        [Description("Defines which item should be displayed in sensitivity report.")]
        [Category("General")]
        public SensitivitySelectionEnum DisplayLine
        {
            get { return displayLine; }
            set { displayLine = value; }
        }

        /// <summary>
        /// When called returns an integer equal to the sensitivity selection enumeration.
        /// 
        /// Used to return the value of the system item, which is to be returned for the display routine.
        /// </summary>
        [Browsable(false)]
        public int DisplayLineIndex
        {
            get
            {
                // The enum's numeric value is used directly as an index into each results row, so
                // the enum order must match the column order of those rows.
                return Convert.ToInt32(displayLine);
            }
        }

        public override string ToString()
        {
            // Shows the enum in readable form, without underscores.
            return ConvertEnumToString(displayLine);
        }

        [Browsable(false)]
        public string AxisDisplayText
        {
            get
            {
                return "Variations in " + this.ConvertEnumToString(displayLine);
            }
        }

    }
}
