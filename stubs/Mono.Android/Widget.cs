// Stand-in for Mono.Android's Android.Views, Android.Widget, Android.Graphics and
// Android.Graphics.Drawables: the views that the app's layouts hold, toasts and list adapters.
// Only the members that the app calls; the touches are the host's (PerformClick and the like).
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public class MotionEvent : Java.Lang.Object { }

    public class View : Java.Lang.Object
    {
        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        public Drawable Background { get; private set; }
        public int Width => 0;
        public int Height => 0;
        public int MeasuredWidth => 0;
        public int MeasuredHeight => 0;
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }

        public event EventHandler Click;
        public event EventHandler LongClick;

        public void PerformClick() => Click?.Invoke(this, EventArgs.Empty);
        public void PerformLongClick() => LongClick?.Invoke(this, EventArgs.Empty);

        public void SetBackgroundDrawable(Drawable d) { Background = d; }
        public void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; }
        public void Invalidate() { }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class TextView : View
    {
        public sealed class BufferType
        {
            public static readonly BufferType Normal = new BufferType();
        }

        public string Text { get; set; } = "";
        public Drawable[] CompoundDrawables { get; private set; } = new Drawable[4];

        public void SetText(int resid) { Text = Host.Resources.GetString(resid); }
        public void SetText(string text, BufferType type) { Text = text; }

        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom)
        {
            CompoundDrawables = new[] { left, top, right, bottom };
        }
    }

    public class Button : TextView { }

    public class EditText : TextView { }

    public class ImageView : View
    {
        public Drawable Image { get; private set; }

        public void SetImageResource(int resId) { Image = Host.Resources.GetDrawable(resId); }
        public void SetImageDrawable(Drawable drawable) { Image = drawable; }
        public void SetImageBitmap(Android.Graphics.Bitmap bm) { Image = null; }
    }

    public class LinearLayout : View { }

    public class AbsoluteLayout : View { }

    public interface IListAdapter
    {
        int Count { get; }
        View GetView(int position);
    }

    public class ArrayAdapter<T> : IListAdapter
    {
        readonly int resource;
        readonly T[] objects;

        public ArrayAdapter(Context context, int textViewResourceId, T[] objects)
        {
            resource = textViewResourceId;
            this.objects = objects;
        }

        public int Count => objects.Length;

        // The item's view: the adapter's layout, a TextView whose text is the item.
        public View GetView(int position)
        {
            var view = (TextView)Host.Inflate(resource)[0];
            view.Text = objects[position].ToString();
            return view;
        }
    }

    public class ListView : View
    {
        public class ItemClickEventArgs : EventArgs
        {
            public View View { get; set; }
            public int Position { get; set; }
        }

        public IListAdapter Adapter { get; set; }
        public bool TextFilterEnabled { get; set; }
        public event EventHandler<ItemClickEventArgs> ItemClick;

        public void PerformItemClick(int position) =>
            ItemClick?.Invoke(this, new ItemClickEventArgs { View = Adapter.GetView(position), Position = position });
    }

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast
    {
        readonly string text;
        Toast(string text) { this.text = text; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show()
        {
            Host.Toasts.Add(text);
            Host.Print("toast: " + text);
        }
    }
}

namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object { }
}

namespace Android.Graphics.Drawables
{
    // A drawable resource: its name, and its size read from its PNG header.
    public class Drawable : Java.Lang.Object
    {
        public string Name { get; }
        public int IntrinsicWidth { get; }
        public int IntrinsicHeight { get; }

        public Drawable(string name)
        {
            Name = name;
            byte[] png = File.ReadAllBytes(Host.ResourcePath("drawable", name + ".png"));
            IntrinsicWidth = png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19];
            IntrinsicHeight = png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23];
        }

        public void SetBounds(int left, int top, int right, int bottom) { }

        public override string ToString() => Name;
    }
}
