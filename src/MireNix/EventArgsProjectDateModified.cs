/*
 * Immutable event data holding a project's start and end dates. Both are passed together to the
 * constructor and read back through two accessor methods.
 */
using System;


namespace MireNix
{
    public class EventArgsProjectDateModified : EventArgs 
    {
        private readonly DateTime projectStart;
        private readonly DateTime projectEnd;

        public EventArgsProjectDateModified(DateTime projectStart, DateTime projectEnd)
        {
            this.projectStart = projectStart;
            this.projectEnd = projectEnd;
        }

        public DateTime ProjectStart()
        {
            return projectStart;
        }

        public DateTime ProjectEnd()
        {
            return projectEnd;
        }
    }
}
