/*
 * Device list screen that shows the names keyed in Parameters.ListaTermostati and lets the user
 * pick, remove, add or edit a device. Tapping a row stores its name in selcurrent and the matching
 * entry in Parameters.selecteddevice. Removal acts on selcurrent after a confirmation dialog, then
 * saves and reloads the list. Add and modify both open vselectdevice and differ only in
 * Parameters.IsModifyMode. OnResume rebuilds the list so changes made in other screens appear on
 * return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace PRIVIREX
{
    [Activity(Label = "PRIVIREX+")]
    public class ListaDevice : Activity
    {
        private ListView lst;
        private Button btnremove;
        private Button btnModify;
        private Button btnAdd;
        private Button btnNext;

        /// <summary>
        /// Name of the last tapped row, used as the dictionary key by removeitem.
        /// </summary>
        string selcurrent = "";

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);

                SetContentView(Resource.Layout.layoutrubrica);
                lst = FindViewById<ListView>(Resource.Id.lstitems);
                btnModify = FindViewById<Button>(Resource.Id.btnModify);
                btnremove = FindViewById<Button>(Resource.Id.btnremove);
                btnAdd = FindViewById<Button>(Resource.Id.btnadd);
                btnNext = FindViewById<Button>(Resource.Id.btnnext);
                
                btnremove.Click += new EventHandler(clickremove);
                btnAdd.Click += new EventHandler(btnAdd_Click);
                btnModify.Click += new EventHandler(btnModify_Click);
                btnNext.Click += new EventHandler(btnNext_Click);

                refreshdata();
                lst.TextFilterEnabled = true;
                // The row text can serve as the key because the adapter is built from the
                // dictionary's keys.
                lst.ItemClick += (sender, args) =>
                    {
                        selcurrent = ((TextView)args.View).Text;
                        Parameters.selecteddevice = Parameters.ListaTermostati[selcurrent];
                        Toast.MakeText(this.Application, (args.View as TextView).Text, ToastLength.Short).Show();
                    };
            }
            catch
            { 
            }
        }

        /// <summary>
        /// Rebuilds the list each time the screen returns, so devices added, edited or removed
        /// elsewhere show up.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            refreshdata();
        }

        protected void refreshdata()
        {
            try
            {
                // The adapter gets a snapshot of the keys and does not follow later dictionary
                // changes, which is why every change calls this again.
                string[] nomi = Parameters.ListaTermostati.Keys.ToArray();
                this.lst.Adapter = new ArrayAdapter<string>(this, Resource.Layout.txtLista, nomi);
            }
            catch
            {
            }
        }

        protected void clickremove(Object obj, EventArgs ev)
        {
            try
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(this);
                string msg = Resources.GetString(Resource.String.msgremove);
                string btnok = Resources.GetString(Resource.String.btnok);
                string btncancel = Resources.GetString(Resource.String.btncancel);
                // Removal happens only in the positive button's removeitem callback; the negative
                // button's handler does nothing.
                builder.SetPositiveButton(btnok, removeitem);
                builder.SetNegativeButton(btncancel, clickcancel);
                builder.SetMessage(msg);
                builder.Show();
            }
            catch
            { 
            }
        }

        protected void clickcancel(object obj, DialogClickEventArgs ev)
        {            
        }

        protected void removeitem(object obj, DialogClickEventArgs ev)
        {
            try
            {
                
                // Nothing is removed unless selcurrent is still a key; selcurrent keeps the
                // removed name, so confirming again without a new tap does nothing.
                if (Parameters.ListaTermostati.ContainsKey(selcurrent))
                {
                    Parameters.ListaTermostati.Remove(selcurrent);
                    // Saved at once so the removal survives a restart, then the list is rebuilt.
                    Parameters.savesettings();
                    refreshdata();
                }
            }
            catch
            {
            }
        }

        protected void btnAdd_Click(Object obj, EventArgs ev)
        {
            // Add mode starts from a new termostato in Parameters.nuovotermostato; modify mode
            // leaves that field as it is.
            Parameters.IsModifyMode = false;
            Parameters.nuovotermostato = new termostato();
            Intent i = new Intent(this, typeof(vselectdevice));
            i.AddFlags(ActivityFlags.ClearTop);
            i.AddFlags(ActivityFlags.SingleTop);
            this.StartActivity(i);
        }

        protected void btnModify_Click(Object obj, EventArgs ev)
        {
            Parameters.IsModifyMode = true;
            Intent intent = new Intent(this, typeof(vselectdevice));
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.AddFlags(ActivityFlags.SingleTop);
            this.StartActivity(intent);
        }

        protected void btnNext_Click(Object obj, EventArgs ev)
        {           
            StartActivity(typeof(vsettemperature));
        }

    }

}
