// Stand-in for Android's own part (the system that hosts the app): the activity stack and its
// lifecycle, layout inflation, resources, toasts, dialogs, SMS sent and received, web pages opened.
// Not Android: a plain host that lets the app's code run on a machine without a device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public static class Host
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        // The one UI thread: the host's input and RunOnUiThread both take this lock.
        public static readonly object Lock = new object();
        public static readonly List<Activity> Stack = new List<Activity>();
        public static readonly List<string> Toasts = new List<string>();
        public static readonly List<string> Pages = new List<string>();
        public static readonly List<(string Number, string Text)> Sent = new List<(string, string)>();
        public static readonly List<(string Address, string Body, long Date)> Inbox = new List<(string, string, long)>();
        public static AlertDialog Dialog;
        public static int OpenCursors;
        public static string FilesDir;
        public static Assembly App;
        public static readonly Application Application = new Application();
        public static readonly Resources Resources = new Resources();
        static readonly List<Intent> pending = new List<Intent>();

        public static Activity Top => Stack.Count > 0 ? Stack[Stack.Count - 1] : null;

        // A new start of the phone: every activity ends, records are cleared, the app's files stay.
        public static void Reset(Assembly app, string filesDir)
        {
            lock (Lock)
            {
                FinishAll();
                Toasts.Clear(); Pages.Clear(); Sent.Clear(); Inbox.Clear(); pending.Clear();
                Dialog = null;
                OpenCursors = 0;
                App = app;
                FilesDir = filesDir;
                Directory.CreateDirectory(filesDir);
            }
        }

        // Every activity ends, its timers with it.
        public static void FinishAll()
        {
            lock (Lock)
                while (Top != null)
                    Finish(Top);
        }

        // Runs a touch of the user on the UI thread, then starts the activities it asked for.
        public static void Do(Action touch)
        {
            lock (Lock)
            {
                touch();
                while (pending.Count > 0)
                {
                    var intent = pending[0];
                    pending.RemoveAt(0);
                    Launch(intent);
                }
            }
        }

        public static void Print(string text) => Console.WriteLine(text);

        public static void Start(Intent intent)
        {
            if (intent.Component == null && intent.Action == Intent.ActionView)
            {
                Pages.Add(intent.Data.ToString());
                Print("page opened: " + intent.Data);
            }
            else
                pending.Add(intent);
        }

        static void Launch(Intent intent)
        {
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            activity.Title = intent.Component.GetCustomAttribute<ActivityAttribute>()?.Label;
            Stack.Add(activity);
            activity.Create();
            activity.Start();
            activity.Resume();
            activity.OnAttachedToWindow();
            activity.OnWindowFocusChanged(true);
        }

        internal static void Finish(Activity activity)
        {
            bool wasTop = activity == Top;
            if (!Stack.Remove(activity))
                return;
            activity.Destroy();
            if (wasTop && Top != null)
            {
                Top.Start();
                Top.Resume();
            }
        }

        // On the UI thread the action runs at once, as Android does it.
        internal static void RunOnUiThread(Action action)
        {
            if (Monitor.IsEntered(Lock))
                action();
            else
                Do(action);
        }

        // The app's R class: Resource.Layout, Resource.Id, Resource.String, Resource.Drawable.
        static Type R(string kind) =>
            App.GetTypes().First(t => t.Name == "Resource" && t.GetNestedType("Id") != null).GetNestedType(kind);

        public static string Name(string kind, int id) =>
            R(kind).GetFields().FirstOrDefault(f => (int)f.GetValue(null) == id)?.Name;

        public static int Id(string kind, string name) => (int)(R(kind).GetField(name)?.GetValue(null) ?? 0);

        public static string ResourcePath(params string[] parts) =>
            Path.Combine(Path.GetDirectoryName(App.Location), "Resources", Path.Combine(parts));

        // Reads layout/<name>.axml: a view for the root and for each element with an id.
        internal static List<View> Inflate(int layout)
        {
            var root = XDocument.Load(ResourcePath("layout", Name("Layout", layout) + ".axml")).Root;
            var views = new List<View>();
            foreach (var element in root.DescendantsAndSelf())
            {
                string id = (string)element.Attribute(android + "id");
                if (id == null && element != root)
                    continue;
                View view = element.Name.LocalName switch
                {
                    "Button" => new Button(),
                    "TextView" => new TextView(),
                    "EditText" => new EditText(),
                    "ImageView" => new ImageView(),
                    "ListView" => new ListView(),
                    "LinearLayout" => new LinearLayout(),
                    "AbsoluteLayout" => new AbsoluteLayout(),
                    "com.google.android.maps.MapView" => new Android.GoogleMaps.MapView(),
                    _ => new View()
                };
                view.Id = id == null ? 0 : Id("Id", id.Substring(id.IndexOf('/') + 1));
                string text = (string)element.Attribute(android + "text");
                if (view is TextView textView && text != null)
                    textView.Text = text.StartsWith("@string/") ? Resources.GetString(Id("String", text.Substring(8))) : text;
                views.Add(view);
            }
            return views;
        }
    }
}
