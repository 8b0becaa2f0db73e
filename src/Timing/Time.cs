using System;

namespace Dorlezo.Timing
{
    public static class Time
    {
        /// <summary>
        /// This machine's clock, in UTC; no time server is part of the project.
        /// </summary>
        public static DateTime ServerNow
        {
            get { return DateTime.UtcNow; }
        }
    }
}
