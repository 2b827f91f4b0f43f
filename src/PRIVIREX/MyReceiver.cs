using System;
using System.IO.IsolatedStorage;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Android.Locations;
using Android.Graphics;


namespace PRIVIREX
{
    public class myreceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                int varResCode = ResultCode;
            }
            catch
            {
            }
            
        }
    }

    [BroadcastReceiver(Enabled = true, Label = "SMS Receiver", Exported = true)]
    [IntentFilter(new[] { "android.provider.Telephony.SMS_RECEIVED" }, Categories = new[] { Intent.CategoryDefault }, Priority = (int)IntentFilterPriority.HighPriority)]
    public class mySMSreceiver : BroadcastReceiver
    {
        public event Datareceiveddelegate Datareceived;
        public delegate void Datareceiveddelegate(object sender, EventArgs e);
        
        public override void OnReceive(Context context, Intent intent)
        {
            if (Datareceived != null)
                Datareceived(this, null);
        }
    }
}
