/*
 * Main launcher screen that prepares shared state in the static Parameters class and routes to the
 * other screens. On creation it records the app's files directory and starts the splash activity
 * while Parameters.splashok is false. It then replaces the device collections, calls loadsettings,
 * wires each button to its activity and stores the shorter display side in
 * Parameters.largezzadisplay. Any exception during setup is caught and ignored, so the screen
 * keeps whatever was set up before it.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using PRIVIREX;
using Android.GoogleMaps;

namespace PRIVIREX
{
    [Activity(Label = "PRIVIREX+", MainLauncher = true, Icon = "@drawable/icon")]
    public class Activity1 : Activity
    {
        
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                SetContentView(Resource.Layout.Main);

                Parameters.path = Application.FilesDir.CanonicalPath;

                // The flag is set right after the splash is started, so later OnCreate calls skip
                // it; the splash goes on top while this activity keeps loading underneath.
                if (!Parameters.splashok)//mostra la sprash screen
                {
                    Intent i = new Intent();
                    i.SetClass(this, typeof(Splash));
                    i.PutExtra("Milliseconds", 5000);//tempo di visualizzazione splash screen in millisecondi
                    this.StartActivity(i);
                    Parameters.splashok = true;
                }
                

                // New, empty collections replace any earlier ones on every OnCreate, and
                // loadsettings is called only after they exist.
                Parameters.ListaChiamate = new Dictionary<string, string>();
                Parameters.ListaTermostati = new Dictionary<string, termostato>();
                Parameters.selecteddevice = new termostato();
                Parameters.lastmsg = "";
                Parameters.loadsettings();
                
                // button aggancio
                Button btnswitch = FindViewById<Button>(Resource.Id.btnswitch);
                Button btnconfigura = FindViewById<Button>(Resource.Id.btnconfigura);
                Button btntemp = FindViewById<Button>(Resource.Id.btntemp);
                Button btnmappa = FindViewById<Button>(Resource.Id.btnmappa);
                Button btnnews = FindViewById<Button>(Resource.Id.btnnews);
                btnswitch.SetText(Resource.String.btnswtch);
                btnconfigura.SetText(Resource.String.btnsettermo);
                btntemp.SetText(Resource.String.btnchkstatus);
                btnmappa.SetText(Resource.String.mapbtn);

                btnswitch.Click += delegate { StartActivity(typeof(vinfo)); };
                btnconfigura.Click += delegate
                {
                    Intent intent = new Intent(this, typeof(ListaDevice));
                    this.StartActivity(intent);
                };
                btntemp.Click += delegate { StartActivity(typeof(vsettemperature)); };
                btnmappa.Click += delegate 
                {
                    // Opens the map in browse mode, where all saved devices are shown and the
                    // add-pin button is hidden; ClearTop with SingleTop reuses an existing Mappa
                    // instead of stacking another.
                    Parameters.insertpoint = false;
                    Intent intent = new Intent(this, typeof(Mappa));
                    intent.AddFlags(ActivityFlags.ClearTop);
                    intent.AddFlags(ActivityFlags.SingleTop);
                    this.StartActivity(intent);
                };
                // This button gets no text here, so it keeps the layout's label; tapping hands a
                // fixed web address to whatever app handles ACTION_VIEW.
                btnnews.Click += delegate
                {
                    Android.Net.Uri uri = Android.Net.Uri.Parse("http://www.news-site.example/Table/Generali/");
                    Intent intent = new Intent(Intent.ActionView, uri);

                    this.StartActivity(intent);
                };
                DisplayMetrics metrics = this.Resources.DisplayMetrics;
                // Keeping the smaller side gives the portrait width in either orientation, e.g.
                // 1280x720 in landscape stores 720.
                if (metrics.WidthPixels < metrics.HeightPixels)
                {
                    Parameters.largezzadisplay=metrics.WidthPixels;
                }
                else
                {
                    Parameters.largezzadisplay = metrics.HeightPixels;
                }
             }
             catch
             {
             }

        }

        /// <summary>
        /// Divides by the screen density and truncates, e.g. 480 px at density 1.5 gives 320 dp.
        /// </summary>
        private int ConvertPixelsToDp(float pixelValue)
        { 
            int dp = (int)((pixelValue) / Resources.DisplayMetrics.Density); 
            return dp; 
        }
        void tmr_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            showmsg();
        }

        /// <summary>
        /// Each call bumps the shared Parameters.count and shows the new value in a short toast.
        /// </summary>
        public void showmsg()
        {
            Parameters.count++;
            Android.Widget.Toast.MakeText(Application, "Test " + Parameters.count , ToastLength.Short).Show();
        }


    }
}
