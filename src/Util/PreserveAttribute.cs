using System;

namespace Dorlezo.Util
{
    /// <summary>
    /// A marker attribute: keeps the member from being stripped as unused.
    /// </summary>
    public class PreserveAttribute : Attribute
    {
        public PreserveAttribute() { }
    }
}
