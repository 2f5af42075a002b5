/*
 * Event data carrying one text value, set once by the constructor and read back through Name().
 */
using System;

namespace MireNix
{
    public class DescriptionEventArgs : EventArgs
    {
        private readonly String name;

        public DescriptionEventArgs(String description)
        {
            this.name = description;
        }

        public String Name()
        {
            return name;
        }
    }
}
