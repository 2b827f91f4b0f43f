// Stand-in for Mono.Android's Android.App: activities, the application, dialogs, the attributes
// that Android reads from the manifest. Only the members that the app calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Activity : Context
    {
        internal readonly List<View> views = new List<View>();

        public Intent Intent { get; internal set; }
        public string Title { get; set; }
        public Application Application => Host.Application;
        public IReadOnlyList<View> Views => views;

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnDestroy() { }
        public virtual void OnAttachedToWindow() { }
        public virtual void OnWindowFocusChanged(bool hasFocus) { }

        internal void Create() => OnCreate(null);
        internal void Start() => OnStart();
        internal void Resume() => OnResume();
        internal void Destroy() => OnDestroy();

        public void SetContentView(int layoutResID)
        {
            views.Clear();
            views.AddRange(Host.Inflate(layoutResID));
        }

        public T FindViewById<T>(int id) where T : View => (T)views.FirstOrDefault(v => v.Id == id && v.Id != 0);

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));
        public void StartActivity(Intent intent) => Host.Start(intent);
        public void Finish() => Host.Finish(this);
        public void RunOnUiThread(Action action) => Host.RunOnUiThread(action);
    }

    public class Application : Context
    {
        public Java.IO.File FilesDir => new Java.IO.File(Host.FilesDir);
    }

    public class AlertDialog
    {
        public string Message { get; private set; }
        public string Positive { get; private set; }
        public string Negative { get; private set; }
        EventHandler<DialogClickEventArgs> onPositive, onNegative;

        // Presses the positive (-1) or negative (-2) button: the dialog closes and its handler runs.
        public void Press(bool positive)
        {
            Host.Dialog = null;
            if (positive)
                onPositive?.Invoke(this, new DialogClickEventArgs(-1));
            else
                onNegative?.Invoke(this, new DialogClickEventArgs(-2));
        }

        public class Builder
        {
            readonly AlertDialog dialog = new AlertDialog();

            public Builder(Context context) { }

            public Builder SetMessage(string message) { dialog.Message = message; return this; }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.Positive = text;
                dialog.onPositive = handler;
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.Negative = text;
                dialog.onNegative = handler;
                return this;
            }

            public AlertDialog Show()
            {
                Host.Dialog = dialog;
                Host.Print("dialog: " + dialog.Message + " [yes: " + dialog.Positive + "] [no: " + dialog.Negative + "]");
                return dialog;
            }
        }
    }

    public class PendingIntent
    {
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, int flags) => new PendingIntent();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { }
        public string[] Categories { get; set; }
        public int Priority { get; set; }
    }
}
