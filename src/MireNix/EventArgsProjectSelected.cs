/*
 * Immutable event data for a selected project, holding its title and its CalculationMethodEnum
 * value. Both are fixed in the constructor and exposed through methods, not properties.
 */
using System;

using Brivero.DCF;



namespace MireNix
{
    public class EventArgsProjectSelected : EventArgs
    {
        private readonly String title;
        private readonly CalculationMethodEnum projectType;

        public EventArgsProjectSelected(String title, CalculationMethodEnum projectType)
        {
            this.title = title;
            this.projectType = projectType;
        }

        public CalculationMethodEnum ProjectType()
        {
            return projectType;
        }

        public String Title()
        {
            return title;
        }
    }
}
