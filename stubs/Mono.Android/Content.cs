// Stand-in for Mono.Android's Android.Content, Android.Content.Res, Android.Database, Android.Net,
// Android.OS, Android.Runtime, Android.Telephony, Android.Util, Java.Lang and Java.IO: only the
// members that the app calls. Resources are read from the app's Resources folder; the SMS inbox
// and the messages sent live in Host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.App;

namespace Android.Content
{
    public class Context
    {
        public Res.Resources Resources => Host.Resources;
        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => null;
    }

    [Flags]
    public enum ActivityFlags { ClearTop = 0x4000000, SingleTop = 0x20000000 }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";

        readonly Dictionary<string, int> extras = new Dictionary<string, int>();
        public Type Component { get; private set; }
        public string Action { get; }
        public Android.Net.Uri Data { get; }
        public ActivityFlags Flags { get; private set; }

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context context, Type type) { Component = type; }

        public Intent SetClass(Context context, Type type) { Component = type; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent PutExtra(string name, int value) { extras[name] = value; return this; }
        public int GetIntExtra(string name, int defaultValue) => extras.TryGetValue(name, out int v) ? v : defaultValue;
    }

    public class IntentFilter
    {
        public IntentFilter(string action) { }
    }

    public enum IntentFilterPriority { HighPriority = 1000 }

    public abstract class BroadcastReceiver
    {
        public int ResultCode { get; set; }
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public string Label { get; set; }
        public bool Exported { get; set; }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    // The SMS inbox as Android's content provider gives it: "address like ?" and "date desc".
    public class ContentResolver
    {
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            if (uri.ToString() != "content://sms/inbox" || selection != "address like ?")
                throw new ArgumentException("query not served: " + uri + " " + selection);
            var like = new Regex("^" + Regex.Escape(selectionArgs[0]).Replace("%", ".*").Replace("_", ".") + "$", RegexOptions.IgnoreCase);
            var rows = Host.Inbox.Select((m, i) => new object[] { (long)i + 1, 1L, m.Address, null, m.Date, m.Body })
                .Where(r => like.IsMatch((string)r[2])).ToList();
            if (sortOrder == "date desc")
                rows = rows.OrderByDescending(r => (long)r[4]).ToList();
            return new Android.Database.Cursor(new[] { "_id", "thread_id", "address", "person", "date", "body" }, rows);
        }
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        XElement strings;

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        public string GetString(int id)
        {
            string name = Host.Name("String", id);
            strings ??= XDocument.Load(Host.ResourcePath("values", "Strings.xml")).Root;
            var value = strings.Elements("string")
                .FirstOrDefault(e => (string)e.Attribute("name") == name);
            if (value == null)
                throw new NotFoundException("String resource ID #0x" + id.ToString("x"));
            return value.Value;
        }

        public Android.Graphics.Drawables.Drawable GetDrawable(int id)
        {
            string name = Host.Name("Drawable", id);
            if (name == null || !File.Exists(Host.ResourcePath("drawable", name + ".png")))
                throw new NotFoundException("Drawable resource ID #0x" + id.ToString("x"));
            return new Android.Graphics.Drawables.Drawable(name);
        }
    }
}

namespace Android.Database
{
    public interface ICursor
    {
        bool MoveToNext();
        long GetLong(int columnIndex);
        string GetString(int columnIndex);
        int GetColumnIndex(string columnName);
        void Close();
    }

    // Starts before the first row, as Android's cursors do.
    public class Cursor : ICursor
    {
        readonly string[] columns;
        readonly List<object[]> rows;
        int position = -1;

        public Cursor(string[] columns, List<object[]> rows) { this.columns = columns; this.rows = rows; Host.OpenCursors++; }

        object Cell(int column)
        {
            if (position < 0 || position >= rows.Count)
                throw new IndexOutOfRangeException("Index " + position + " requested, with a size of " + rows.Count);
            return rows[position][column];
        }

        public bool MoveToNext() => ++position < rows.Count;
        public long GetLong(int columnIndex) => Convert.ToInt64(Cell(columnIndex));
        public string GetString(int columnIndex) => (string)Cell(columnIndex);
        public int GetColumnIndex(string columnName) =>
            Array.FindIndex(columns, c => string.Equals(c, columnName, StringComparison.OrdinalIgnoreCase));
        public void Close() => Host.OpenCursors--;
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string text;
        Uri(string text) { this.text = text; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public override string ToString() => text;
    }
}

namespace Android.OS
{
    public class Bundle { }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android.Telephony
{
    public class SmsManager
    {
        public static SmsManager Default { get; } = new SmsManager();

        public void SendTextMessage(string destinationAddress, string scAddress, string text, PendingIntent sentIntent, PendingIntent deliveryIntent)
        {
            Host.Sent.Add((destinationAddress, text));
            Host.Print("SMS to " + destinationAddress + ": " + text);
        }
    }
}

namespace Android.Util
{
    // The screen has one fixed size.
    public class DisplayMetrics
    {
        public int WidthPixels => 480;
        public int HeightPixels => 800;
        public float Density => 1.5f;
    }
}

namespace Java.Lang
{
    public class Object { }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        readonly string path;
        public File(string path) { this.path = path; }
        public string CanonicalPath => Path.GetFullPath(path);
    }
}

// Namespaces that the app names in a using and of which it calls nothing: each holds one
// internal marker, since a namespace with no type does not reach the app's compilation.
namespace Android.Content.PM { internal class Empty { } }
namespace Android.Content.Resources { internal class Empty { } }
namespace Android.Media { internal class Empty { } }
namespace Android.Provider { internal class Empty { } }
namespace Android.Webkit { internal class Empty { } }
namespace Android.Locations { internal class Empty { } }
namespace Calnetra.Ssb.Framework.Net.Sms.Queue { internal class Empty { } }
