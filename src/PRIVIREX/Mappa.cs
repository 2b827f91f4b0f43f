/*
 * Map screen with two modes chosen by Parameters.insertpoint. In browse mode every saved device
 * becomes a pin and tapping one selects it. In insert mode one pin for Parameters.nuovotermostato
 * is shown at its stored position or, via the add-pin button, at the map centre with data from
 * Parameters.getDataFromInternet. MyCustomPin keeps parallel lists of overlay items and devices;
 * in insert mode a tap opens an OK/move dialog, moving makes the pin follow the map centre, and OK
 * or about 3.5 s without touches writes the pin's point back and raises Changed so Mappa redraws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Graphics.Drawables;
using Android.GoogleMaps;
using Android.Widget;
using Android.Views;

namespace PRIVIREX
{[Activity(Label = "PRIVIREX+")]
    public class Mappa : MapActivity
    {
        private Button btnaddpin;
        string msgmovepin;
        string msgselpos;
        protected override bool IsRouteDisplayed
        {
            get { return false; }
        }
        private MapView mappa;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate (bundle);
            this.SetContentView(Resource.Layout.mapview);
            // "Tell" our Activity about our MapView

            MapView map = FindViewById<MapView>(Resource.Id.myGmap);
            mappa = FindViewById<MapView>(Resource.Id.myGmap);
         
            msgmovepin = this.Resources.GetString(Resource.String.mapmsginfo1);
            msgselpos = this.Resources.GetString(Resource.String.mapmsginfo2);
         
            btnaddpin = FindViewById<Button>(Resource.Id.btnAddpin);
            btnaddpin.SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Drawable.pinswin));
            // Places the new device at the current map centre; AddPin then hides this button so
            // only one new pin is added.
            btnaddpin.Click += delegate(object obj, EventArgs ev)
            {
                AddPin(false, map);
            };
            InitMap(map);
        }

        private MapView InitMap(MapView map)
        {

            map.Clickable = true;
            map.Traffic = false;
            map.Satellite = false;
            // GeoPoint takes integer microdegrees, that is degrees times 1,000,000.
            int Lat = 41900000;//41.9
            int Lon = 12483330;//12.4833
            var point = new GeoPoint(Lat, Lon);
            map.Controller.SetCenter(point);
            map.Controller.SetZoom(5);
            if (Parameters.insertpoint)
            {

                // A device whose lat and lon are both zero has no position yet, so no pin is drawn
                // and the add-pin button stays available.
                if (Parameters.nuovotermostato.lat == 0 && Parameters.nuovotermostato.lon == 0)
                {
                }
                else
                {
                    AddPin(true, map);
                }

            }
            else
            {
                // Browse mode hides the add-pin button and shows all saved devices in a single
                // overlay.
                btnaddpin.Enabled = false;
                btnaddpin.Visibility = Android.Views.ViewStates.Invisible;
                Parameters.positionfix = true;
                populatemap(map);
            }
            return map;
        }
        private void populatemap(MapView map)
        {
            try
            {
                // The values are copied into a list because MyCustomPin takes a List; the
                // dictionary's enumeration order fixes each pin's index.
                List<termostato> itms = new List<termostato>();
                foreach (termostato it in Parameters.ListaTermostati.Values)
                {
                    itms.Add(it);
                }

                Drawable mini = this.Resources.GetDrawable(Resource.Drawable.pins1);
                MyCustomPin MC1 = new MyCustomPin(mini, map, itms, this, msgmovepin, msgselpos);

                map.Overlays.Add(MC1);
            }
            catch
            {
            }

        }
        /// <summary>
        /// With isedit false a new device is built at the map centre; with isedit true the existing
        /// nuovotermostato is shown and the map animates to it. Either way the pin goes into a
        /// one-item overlay whose Changed event redraws the map.
        /// </summary>
        private void AddPin(bool isedit, MapView map)
        {
            try
            { //aggiunta nuovo punto
                int Lat;
                int Lon;                
                if (!isedit)
                {   
                    // Map centre in microdegrees, e.g. 45123456 becomes 45.123456 degrees after
                    // the division below.
                    Lat = map.MapCenter.LatitudeE6; 
                    Lon = map.MapCenter.LongitudeE6;
                    var coordinate = new GeoPoint(Lat, Lon);
                    // The fetched record replaces nuovotermostato, so the name, number and type
                    // chosen earlier are copied into it first.
                    termostato thisitem = Parameters.getDataFromInternet(coordinate);
                    thisitem.devicename = Parameters.nuovotermostato.devicename;
                    thisitem.devicenumber = Parameters.nuovotermostato.devicenumber;
                    thisitem.devicetype = Parameters.nuovotermostato.devicetype;
                    Parameters.nuovotermostato = thisitem;
                    Parameters.nuovotermostato.lat = Lat / 1000000.0;
                    Parameters.nuovotermostato.lon = Lon / 1000000.0;
                }
                else
                {   //edit
                    Parameters.positionfix = true;
                    //ritorno alla posizione del termostato
                    Lat = (int)(Parameters.nuovotermostato.lat * 1000000.0);
                    Lon = (int)(Parameters.nuovotermostato.lon * 1000000.0);
                    map.Controller.AnimateTo(new GeoPoint(Lat, Lon));

                }

                Drawable mini = this.Resources.GetDrawable(Resource.Drawable.pins1);
                List<termostato> itms = new List<termostato>();
                itms.Add(Parameters.nuovotermostato);
                MyCustomPin MC = new MyCustomPin(mini, map, itms, this, msgmovepin, msgselpos);
                // In this activity only the insert-mode overlay subscribes to Changed, so
                // confirming a new position calls refreshmap.
                MC.Changed += new PRIVIREX.MyCustomPin.ChangedEventHandler(refreshmap);
                map.Overlays.Add(MC);
                btnaddpin.Enabled = false;
                btnaddpin.Visibility = Android.Views.ViewStates.Invisible;

            }
            catch
            {
            }

        }
        /// <summary>
        /// Invalidate makes the MapView redraw, so the pin appears with its confirmed marker.
        /// </summary>
        private void refreshmap(object sender, EventArgs e)
        {
            try
            {
                mappa.Invalidate();
            }
            catch
            {
            }
        }


    }

    /// <summary>
    /// Overlay that draws one marker per device; _items and _itemstermostati are filled in
    /// parallel, so an index from the overlay addresses both lists.
    /// </summary>
    class MyCustomPin : ItemizedOverlay
    {
        List<OverlayItem> _items;
        List<termostato> _itemstermostati;
        Context mcontext;
        string btnnewdest = "";
        string msgnewdestination = "";
        Drawable immstatic;
        MapView map;
        /// <summary>
        /// Half-second timer started by a tap in insert mode; its seventh tick confirms the pin's
        /// current position.
        /// </summary>
        System.Timers.Timer tmrMove;
        
        public MyCustomPin(Drawable mypin, MapView mappa, List<termostato> listatatermostati, Context contx, string btnmovetext, string msgnewdest)
            : base(mypin)
        {
            mcontext = contx;
            _items = new List<OverlayItem>();
            _itemstermostati = new List<termostato>();
            map = mappa;
            immstatic = mypin;
            btnnewdest = btnmovetext;
            msgnewdestination = msgnewdest;

             int lat;
            int lon;
            string tname;
            OverlayItem toverlay;
            foreach (termostato t in listatatermostati)
            {
                // Degrees become integer microdegrees with truncation, e.g. 45.1234567 becomes
                // 45123456.
                lat = (int)(t.lat * 1000000.0);
                lon = (int)(t.lon * 1000000.0);
                tname = t.devicename + " (" + t.indirizzo1 + ")";
                toverlay = new OverlayItem(new GeoPoint((lat), (lon)), tname, t.indirizzo2);
                _items.Add(toverlay);
                _itemstermostati.Add(t);
            }

            // Sets the marker bounds so the bottom centre of the image sits on the point.
            ItemizedOverlay.BoundCenterBottom(mypin);

            // Populate must come after the lists are filled, since it reads Size and CreateItem to
            // build the drawn items.
            base.Populate();
        } 

        protected override bool OnTap(int index)
        {
            try
            {
                string msg = "";
                msg = _items[index].Title + "\n\r" + _items[index].Snippet;
                // Browse mode only selects the device; insert mode asks whether to keep the pin
                // where it is or move it.
                if (!Parameters.insertpoint)
                {
                    Parameters.selecteddevice = _itemstermostati[index];
                    Toast.MakeText(mcontext, msg, ToastLength.Short).Show();
                }
                else
                {
                    AlertDialog.Builder builder = new AlertDialog.Builder(mcontext);
                    builder.SetPositiveButton("OK", clickok);
                    builder.SetNegativeButton(btnnewdest, clickMove);
                    builder.SetMessage(msg);
                    builder.Show();

                    // The timer starts at once, so the position is confirmed after seven ticks
                    // even without a dialog choice; any earlier timer is disposed first so only
                    // one is counting.
                    tick = 0;
                    itmselected = index;

                    if (tmrMove != null)
                        tmrMove.Dispose();
                    tmrMove = new System.Timers.Timer(500);
                    tmrMove.Elapsed += new System.Timers.ElapsedEventHandler(tmrMove_Elapsed);
                    tmrMove.Start();
                }
            }
            catch
            {
            }
            return base.OnTap(index);
        }

        void clickok(Object obj, DialogClickEventArgs ev)
        {
            try
            {
                confirmnewposition();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stops and releases the timer, writes the selected item's point back into its device in
        /// degrees, restores the normal marker, leaves move mode and raises Changed.
        /// </summary>
        void confirmnewposition()
        {
            try
            {
                if (tmrMove != null)
                {
                    tmrMove.Stop();
                    tmrMove.Enabled = false;
                    tmrMove.Dispose();
                    tmrMove = null;
                }
                termostato itm = _itemstermostati[itmselected];
                itm.lat = _items[itmselected].Point.LatitudeE6 / 1000000.0;
                itm.lon = _items[itmselected].Point.LongitudeE6 / 1000000.0;
                _itemstermostati[itmselected] = itm;
                OverlayItem ovrl = _items[itmselected];

                Drawable mini = mcontext.Resources.GetDrawable(Resource.Drawable.pins1);
                mini.SetBounds(0, 0, mini.IntrinsicWidth, mini.IntrinsicHeight);
                ovrl.SetMarker(mini);
                _items[itmselected] = ovrl;
                ItemizedOverlay.BoundCenterBottom(mini);
                base.Populate();
                move = false;
                tick = 0;
               
                //fire up event
                Changed(this, null);
            }
            catch
            {
            }
        }
        void clickMove(Object obj, DialogClickEventArgs ev)
        {
            try
            {
                Toast.MakeText(mcontext, msgnewdestination, ToastLength.Short).Show();
                 // From now on each touch after a tap rebuilds the pin at the map centre.
                 move = true;
            }
            catch
            {
            }
        }
        bool move = false;

        /// <summary>
        /// Counts half-second ticks since the last reset; a tap, a touch while moving and a
        /// confirmation all set it to zero, and because it is static all overlays share it.
        /// </summary>
        static int tick = 0;
        private void tmrMove_Elapsed(object sender, EventArgs e)
        {
            try
            {
                // Increment is atomic because Elapsed runs on a thread-pool thread; without a
                // reset the value reaches 7 after 7 x 500 ms = 3.5 s, and the confirmation is
                // posted to the UI thread because it changes views.
                if (System.Threading.Interlocked.Increment(ref tick) == 7)//3 secondi
                {
                    ((MapActivity)mcontext).RunOnUiThread(confirmnewposition);
                }
            }
            catch
            {
            }
        }

        int itmselected;


        public override bool OnTap(GeoPoint p, MapView mapView)
        {
            // Later code only checks whether a tap has happened; the tapped point itself is never
            // read.
            newcoord = p;
            return base.OnTap(p, mapView);
        }

        GeoPoint newcoord;
        public override bool OnTouchEvent(Android.Views.MotionEvent e, MapView mapView)
        {
            if (newcoord != null)
            {
                // While moving, each touch resets the countdown and swaps the selected item for a
                // new one at the map centre with the pins2 marker, so the pin follows panning and
                // is confirmed 3.5 s after the last touch.
                if (move)
                { 
                    tick = 0;
                    var msg = _itemstermostati[itmselected].devicename + " (" + _itemstermostati[itmselected].indirizzo1 + ")";

                    OverlayItem readyToMove = new OverlayItem(mapView.MapCenter, msg, _itemstermostati[itmselected].indirizzo2);
                    Drawable mini = mcontext.Resources.GetDrawable(Resource.Drawable.pins2);
                    mini.SetBounds(0, 0, mini.IntrinsicWidth, mini.IntrinsicHeight);
                    readyToMove.SetMarker(mini);
                    _items[itmselected] = readyToMove;
                    ItemizedOverlay.BoundCenterBottom(mini);
                    base.Populate();
                }

            }
            return base.OnTouchEvent(e, mapView);
        }

        public delegate void ChangedEventHandler(object sender, EventArgs e);
        public event ChangedEventHandler Changed;

        protected override Java.Lang.Object CreateItem(int i)
        {
            return _items[i];
        }

        public override int Size()
        {
            return _items.Count();
        } 
    }

    class MessaggiDialog
    {
        public MessaggiDialog()
        { 
        }
    }
}
