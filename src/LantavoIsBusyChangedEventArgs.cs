/*
 * Event data for a busy-state change: the Guid it concerns and whether it is now busy, both fixed
 * when constructed.
 */
using System;

namespace De.Lantavo.Common.Model
{
    public class LantavoIsBusyChangedEventArgs : EventArgs
    {
        public Guid CustomId { get; private set; }
        public Boolean IsBusy { get; private set; }

        public LantavoIsBusyChangedEventArgs(Guid customId, Boolean isBusy)
        {
            CustomId = customId;
            IsBusy = isBusy;
        }
    }
}
