/*
 * Lets the user choose one of two device types for the entry in Parameters.nuovotermostato.
 * nuovotermostato must already be set by vselectdevice. The chosen type string is what
 * vselectdevice.OnStart matches to pick its icon.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

namespace PRIVIREX {
    [Activity(Label = "PRIVIREX+")]
    public class vselecttype : Activity {
        protected override void OnCreate(Bundle bundle) {
            base.OnCreate(bundle);

            // The layout is chosen by Parameters.largezzadisplay. Example: 400 gives the large
            // layout, 320 the normal one, and 240 or less the small one.
            if (Parameters.largezzadisplay > 240) {
                if (Parameters.largezzadisplay > 330) 
                    // Large
                    SetContentView(Resource.Layout.selecttypeLarge);
                else 
                    // Normal
                    SetContentView(Resource.Layout.selecttype);
            }
            else
                // Small
                SetContentView(Resource.Layout.selecttypeSmall);

            var btntipo1 = FindViewById<Button>(Resource.Id.btntipo1);
            var btntipo2 = FindViewById<Button>(Resource.Id.btntipo2);
            // These strings must stay the same as the case labels in vselectdevice.OnStart, or the
            // type icon will not update.
            btntipo1.Click += (sender, e) => {
                Parameters.nuovotermostato.devicetype = "Termostato";
                this.Finish();
            };
            btntipo2.Click += (sender, e) => {
                Parameters.nuovotermostato.devicetype = "CronoTermostato";
                this.Finish();
            };




        }
    }

}
