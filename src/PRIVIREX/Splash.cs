/*
 * Shows the splash layout and closes itself after a delay taken from the "Milliseconds" intent
 * extra, which defaults to 1000. Tapping the image closes it sooner. A background thread waits for
 * the deadline and then calls Finish on the UI thread.
 */
using System.Threading;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using Android.Graphics.Drawables;

namespace PRIVIREX {
    [Activity(Label = "PRIVIREX+")]
    public class Splash : Activity {

        private int _milliseconds;
        private DateTime _dt;

        protected override void OnCreate(Bundle bundle) {
            try {

                base.OnCreate(bundle);

                // Example: an intent carrying Milliseconds=2500 keeps the splash open for about
                // 2.5 seconds; an intent without the extra gives 1000.
                _milliseconds = Intent.GetIntExtra("Milliseconds", 1000);

                SetContentView(Resource.Layout.splash);

                _dt = DateTime.Now.AddMilliseconds(_milliseconds);

                var img = FindViewById<ImageView>(Resource.Id.Img);
                img.Click += (sender, e) => {
                    Finish();
                };

            }
            catch {
            }
        }

        public override void OnAttachedToWindow() {
            try {
                base.OnAttachedToWindow();
                new Thread(new ThreadStart(CloseSplash)).Start();
            }
            catch {
            }
        }

        private void CloseSplash() {
            // This polls every 10 ms instead of sleeping the whole delay at once. If OnCreate
            // failed before setting _dt, _dt stays DateTime.MinValue and the loop exits at once.
            while (System.DateTime.Now < _dt)
                System.Threading.Thread.Sleep(10);

            // Finish must run on the UI thread, so the call is posted there instead of being made
            // from this worker thread.
            RunOnUiThread(() => {
                Finish();
            });

        }

    }



}
