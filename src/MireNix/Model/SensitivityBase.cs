using System;
using System.ComponentModel;
using MireNix.Base;
using MireNix.Helper;
using Brivero;

namespace MireNix.Model
{
    /// <summary>
    /// Defines all sensitivity additions as SensitivityItem or SensitivitiTimeItem.
    /// </summary>
    [Serializable()]
    [Description("Defines sensitivity item.")]
    [Category("General")]
    [TypeConverter(typeof(BriveroDCFConverter))]
    public class SensitivityBase : BriveroBase
    {
        /// <summary>
        /// Shared with subclasses; Sensitivity passes this same reference on to both axis items.
        /// </summary>
        protected Project project;

        [Browsable(false)]
        public Project ProjectData
        {
            get { return project; }
            set 
            { 
                // The field is assigned before the hook runs so overrides see the new project.
                project = value; 
                // Runs on every set, including a set to null, so overrides must cope with a null
                // project.
                OnSetProject(); 
            }
        }

        /// <summary>
        /// Calls each SensitivityBase item; when the Project has been set.
        /// </summary>
        public virtual void OnSetProject()
        {
            
        }

        /// <summary>
        /// Appends a plain "s"; used for time unit names such as Month becoming Months.
        /// </summary>
        protected void MakePlural(ref string value)
        {
            value = value + "s";
        }

        /// <summary>
        /// Returns a formatted display string instead of an enumeration with underscores.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        protected string ConvertEnumToString(SensitivitySelectionEnum item)
        {
            try
            {
                // Enum names use underscores for spaces, so Net_Present_Value_After_Finance
                // becomes "Net Present Value After Finance".
                String underscored = item.ToString();
                char[] seperator = { '_' };
                String[] seperated = underscored.Split(seperator);
                String builtStr = "";

                for (int i = 0; i < seperated.Length; i++)
                {
                    builtStr += seperated[i] + " ";
                }

                // Trim removes the single trailing space the loop always leaves.
                return builtStr.Trim();
            }
            catch (Exception excp)
            {
                Logger.Error(nameof(SensitivityBase), excp);
                BriveroState.MessageDisplay.ErrorMessageGeneral(excp);
            }

            // Reached only after an exception has been logged and shown; callers then receive an
            // empty label.
            return String.Empty;
        }
    }
}
