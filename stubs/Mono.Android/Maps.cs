// Stand-in for Mono.Android.GoogleMaps (Google Maps v1, Android.GoogleMaps): a map that holds a
// centre, a zoom and its overlays, and overlays of items that a tap finds. No tiles are drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.GoogleMaps
{
    public abstract class MapActivity : Activity
    {
        protected abstract bool IsRouteDisplayed { get; }
    }

    public class GeoPoint : Java.Lang.Object
    {
        public GeoPoint(int latitudeE6, int longitudeE6) { LatitudeE6 = latitudeE6; LongitudeE6 = longitudeE6; }
        public int LatitudeE6 { get; }
        public int LongitudeE6 { get; }
        public override string ToString() => (LatitudeE6 / 1E6).ToString(CultureInfo.InvariantCulture) + " " + (LongitudeE6 / 1E6).ToString(CultureInfo.InvariantCulture);
    }

    public class MapController
    {
        readonly MapView map;
        internal MapController(MapView map) { this.map = map; }
        public void SetCenter(GeoPoint point) { map.MapCenter = point; }
        public void AnimateTo(GeoPoint point) { map.MapCenter = point; }
        public int SetZoom(int zoomLevel) => map.ZoomLevel = zoomLevel;
    }

    public class MapView : View
    {
        public MapView() { Controller = new MapController(this); }

        public MapController Controller { get; }
        public GeoPoint MapCenter { get; internal set; } = new GeoPoint(0, 0);
        public int ZoomLevel { get; internal set; } = 1;
        public bool Traffic { get; set; }
        public bool Satellite { get; set; }
        public IList<Overlay> Overlays { get; } = new List<Overlay>();

        // A touch at a point: each overlay sees the touch, then the tap, as Android dispatches them.
        public void Tap(GeoPoint point)
        {
            foreach (var overlay in Overlays.ToList())
                overlay.OnTouchEvent(new MotionEvent(), this);
            foreach (var overlay in Overlays.ToList())
                if (overlay.OnTap(point, this))
                    break;
        }

        // A pan that leaves the point at the centre.
        public void Drag(GeoPoint point)
        {
            MapCenter = point;
            foreach (var overlay in Overlays.ToList())
                overlay.OnTouchEvent(new MotionEvent(), this);
        }
    }

    public class Overlay : Java.Lang.Object
    {
        public virtual bool OnTap(GeoPoint p, MapView mapView) => false;
        public virtual bool OnTouchEvent(MotionEvent e, MapView mapView) => false;
    }

    public class OverlayItem : Java.Lang.Object
    {
        public OverlayItem(GeoPoint point, string title, string snippet) { Point = point; Title = title; Snippet = snippet; }
        public GeoPoint Point { get; }
        public string Title { get; }
        public string Snippet { get; }
        public Drawable Marker { get; private set; }
        public void SetMarker(Drawable marker) { Marker = marker; }
    }

    public abstract class ItemizedOverlay : Overlay
    {
        const int HitPixels = 30;

        protected ItemizedOverlay(Drawable defaultMarker) { }

        public List<OverlayItem> Items { get; private set; } = new List<OverlayItem>();

        protected static Drawable BoundCenterBottom(Drawable balloon)
        {
            balloon.SetBounds(-balloon.IntrinsicWidth / 2, -balloon.IntrinsicHeight, balloon.IntrinsicWidth / 2, 0);
            return balloon;
        }

        protected void Populate()
        {
            Items = Enumerable.Range(0, Size()).Select(i => (OverlayItem)CreateItem(i)).ToList();
        }

        protected abstract Java.Lang.Object CreateItem(int i);
        public abstract int Size();

        protected virtual bool OnTap(int index) => false;

        // The item nearest the point, within a few pixels at the map's zoom, is the one tapped.
        public override bool OnTap(GeoPoint p, MapView mapView)
        {
            double degreesPerPixel = 360.0 / (256L << mapView.ZoomLevel);
            var hits = Items.Select((item, i) => (i, d: Math.Sqrt(Math.Pow(item.Point.LatitudeE6 - p.LatitudeE6, 2) + Math.Pow(item.Point.LongitudeE6 - p.LongitudeE6, 2)) / 1E6))
                .Where(h => h.d <= HitPixels * degreesPerPixel).OrderBy(h => h.d).ToList();
            return hits.Count > 0 && OnTap(hits[0].i);
        }
    }
}
