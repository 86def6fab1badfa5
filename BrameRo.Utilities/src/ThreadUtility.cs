using System.Windows.Forms;

namespace BrameRo.Utilities
{
    public static class ThreadUtility
    {
        /// <summary>
        /// Posts the delegate to the control's UI thread without waiting when the caller is on
        /// another thread; otherwise, including when control is null, it runs the delegate at once
        /// on the calling thread. A control disposed meanwhile has no window to post to, and
        /// nothing left to update: the delegate is dropped.
        /// </summary>
        public static void SyncBeginInvoke(this Control control, MethodInvoker del) 
        {
            if (control != null && control.InvokeRequired)
            {
                if (control.IsHandleCreated)
                    control.BeginInvoke(del);
            }
            else
                del();
        }
    }
}
