/*
 * Hands a fixed web page to whatever app handles a view intent; this activity sets no layout of
 * its own.
 */
using System;
using System.IO.IsolatedStorage;

using System.Web.Services;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Net;

namespace PRIVIREX {
    [Activity(Label = "PRIVIREX+")]
    public class vnews : Activity {
        protected override void OnCreate(Bundle bundle) {
            base.OnCreate(bundle);

            // The address is hard-coded, so changing the news page means editing this string.
            var uri = Android.Net.Uri.Parse("http://www.vendor.example/Table/Generali/");
            var intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);

        }
    }
}
