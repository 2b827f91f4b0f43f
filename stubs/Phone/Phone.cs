// Stand-in for the phone: starts the app's MainLauncher activity, as Android finds it in the
// manifest, turns each command into a touch on the screen, and prints the screen after it.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.GoogleMaps;
using Android.Views;
using Android.Widget;

public static class Phone
{
    public static void Boot(string filesDir)
    {
        var app = typeof(PRIVIREX.Resource).Assembly;
        Host.Reset(app, filesDir);
        var main = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
        Host.Do(() => Host.Start(new Intent(null, main)));
        Screen();
    }

    // One command: click ID, longclick ID, type ID TEXT, item ID N, yes, no, back,
    // sms NUMBER TEXT, tap LAT LON, drag LAT LON, wait SECONDS, screen.
    public static void Execute(string line)
    {
        string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return;
        if (w[0] == "wait")
            Thread.Sleep((int)(double.Parse(w[1], CultureInfo.InvariantCulture) * 1000));
        else
            Host.Do(() => Touch(w));
        Screen();
    }

    static void Touch(string[] w)
    {
        switch (w[0])
        {
            case "click":
            case "longclick":
            case "type":
            case "item":
                var view = Host.Top?.Views.FirstOrDefault(v => v.Id != 0 && Host.Name("Id", v.Id) == w[1]);
                if (view == null)
                    Host.Print("no view " + w[1] + " on this screen");
                else if (view.Visibility != ViewStates.Visible || !view.Enabled)
                    Host.Print("refused: " + w[1] + " is not visible or not enabled");
                else if (w[0] == "click")
                    view.PerformClick();
                else if (w[0] == "longclick")
                    view.PerformLongClick();
                else if (w[0] == "type")
                    ((TextView)view).Text = w.Length > 2 ? w[2] : "";
                else
                    ((ListView)view).PerformItemClick(int.Parse(w[2]));
                break;
            case "yes":
            case "no":
                if (Host.Dialog == null)
                    Host.Print("no dialog open");
                else
                    Host.Dialog.Press(w[0] == "yes");
                break;
            case "back":
                if (Host.Dialog != null)
                    Host.Dialog = null;
                else
                    Host.Top?.Finish();
                break;
            case "sms":
                Host.Inbox.Add((w[1], w.Length > 2 ? w[2] : "", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                break;
            case "tap":
            case "drag":
                var map = Host.Top?.Views.OfType<MapView>().FirstOrDefault();
                var point = new GeoPoint(E6(w[1]), E6(w[2].Trim()));
                if (map == null)
                    Host.Print("no map on this screen");
                else if (w[0] == "tap")
                    map.Tap(point);
                else
                    map.Drag(point);
                break;
            case "screen":
                break;
            default:
                Host.Print("unknown command: " + w[0]);
                break;
        }
    }

    static int E6(string degrees) => (int)Math.Round(double.Parse(degrees, CultureInfo.InvariantCulture) * 1E6);

    public static void Screen()
    {
        lock (Host.Lock)
        {
            var top = Host.Top;
            if (top == null)
            {
                Host.Print("(no activity: the app is closed)");
                return;
            }
            Host.Print("== " + top.GetType().Name + ": " + top.Title);
            foreach (var view in top.Views.Where(v => v.Id != 0))
                Host.Print("  " + Describe(view));
            if (Host.Dialog != null)
                Host.Print("  dialog open: " + Host.Dialog.Message + " [yes: " + Host.Dialog.Positive + "] [no: " + Host.Dialog.Negative + "]");
        }
    }

    static string Describe(View v)
    {
        string s = Host.Name("Id", v.Id) + " " + v.GetType().Name + " " + v.Visibility.ToString().ToLower() + (v.Enabled ? "" : " disabled");
        if (v is TextView t)
            s += " \"" + t.Text + "\"" + string.Concat(t.CompoundDrawables.Where(d => d != null).Select(d => " compound=" + d));
        if (v is ImageView i && i.Image != null)
            s += " image=" + i.Image;
        if (v.Background != null)
            s += " background=" + v.Background;
        if (v is ListView l && l.Adapter != null)
            s += " items:" + string.Concat(Enumerable.Range(0, l.Adapter.Count).Select(n => " [" + n + "] " + ((TextView)l.Adapter.GetView(n)).Text));
        if (v is MapView m)
            s += " centre " + m.MapCenter + " zoom " + m.ZoomLevel
                + string.Concat(m.Overlays.OfType<ItemizedOverlay>().SelectMany(o => o.Items).Select(p => "; pin \"" + p.Title + "\" at " + p.Point + (p.Marker == null ? "" : " marker=" + p.Marker)));
        return s;
    }
}
