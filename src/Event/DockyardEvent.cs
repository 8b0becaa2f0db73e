using System;

namespace Dorlezo.Event
{
    /// <summary>
    /// An event with no arguments. Listeners subscribe through StrippedEvent.
    /// </summary>
    public class DockyardEvent
    {
        public event Action StrippedEvent;

        public void Fire()
        {
            if (StrippedEvent != null)
                StrippedEvent();
        }
    }
}
