/*
 * Shows the info layout and does nothing else.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

namespace PRIVIREX {
    [Activity(Label = "PRIVIREX+")]
    public class vinfo : Activity {
        protected override void OnCreate(Bundle bundle) {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.info);
        }
    }
}
