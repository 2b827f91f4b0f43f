/*
 * Form for adding a new thermostat entry or editing the selected one in the shared
 * Parameters.ListaTermostati map, which is keyed by device name. The entry being built lives in
 * Parameters.nuovotermostato. vselecttype sets its type and Mappa is opened to place it. OnStart
 * refreshes the type icon whenever the form comes back into view. Insert checks that the name and
 * number are unique, may ask about a missing location, then stores the entry, saves the settings,
 * clears nuovotermostato and closes the form.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content.Resources;
using Android.Content.PM;

namespace PRIVIREX {
    [Activity(Label = "PRIVIREX+")]
    public class vselectdevice : Activity {
        /// <summary>
        /// Views are found once in OnCreate and used later by OnStart, Insertnew and confirminsert.
        /// </summary>
        private Button btninsert = null;
        private EditText txtnome = null;
        private EditText txtnumero = null;
        private TextView lblnome = null;
        private TextView lblnumero = null;
        private TextView lbltipo = null;
        private Button btntipo = null;
        private Button btnLocalita = null;

        protected override void OnCreate(Bundle bundle) {
            string label;
            try {
                base.OnCreate(bundle);
                SetContentView(Resource.Layout.selectdevice);

                btninsert = FindViewById<Button>(Resource.Id.btnInserisci);
                txtnome = FindViewById<EditText>(Resource.Id.txtNome);
                txtnumero = FindViewById<EditText>(Resource.Id.txtNumero);
                lblnome = FindViewById<TextView>(Resource.Id.lblnome);
                lblnumero = FindViewById<TextView>(Resource.Id.lblnumero);
                btntipo = FindViewById<Button>(Resource.Id.btnTipo);
                btnLocalita = FindViewById<Button>(Resource.Id.btnLocalita);


                lblnome.SetText(Resource.String.lblName);
                lblnumero.SetText(Resource.String.lblNumber);

                btninsert.Click += (sender, e) => {
                    Insertnew();
                };

                btntipo.Click += (sender, e) => {
                    StartActivity(typeof(vselecttype));
                };


                txtnome.Text = "";
                txtnumero.Text = "";
                // In modify mode the selected device becomes the working entry. oldkey records the
                // name it is stored under, so confirminsert can re-key the entry if the user
                // renames it.
                if (Parameters.IsModifyMode) {
                    // Recupera i dati del termostato corrente
                    Parameters.nuovotermostato = Parameters.selecteddevice;
                    label = Resources.GetString(Resource.String.btnApply);
                    btninsert.SetText(label, TextView.BufferType.Normal);
                    Parameters.oldkey = Parameters.nuovotermostato.devicename;
                    txtnome.Text = Parameters.oldkey;
                    txtnumero.Text = Parameters.nuovotermostato.devicenumber;
                }
                else {
                    Parameters.nuovotermostato = new termostato();
                    label = Resources.GetString(Resource.String.btnInsert);
                    btninsert.SetText(label, TextView.BufferType.Normal);
                }

            }
            catch
            {
                // Any exception ends OnCreate quietly, and only the views found and handlers
                // attached so far are in place.
                return;
            }

        }
        protected override void OnDestroy() {
            base.OnDestroy();

        }

        /// <summary>
        /// Runs on first display and again on each return from vselecttype or Mappa, so the icon
        /// follows the devicetype those screens set. It relies on nuovotermostato having been set
        /// in OnCreate.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            // Only the two strings written by vselecttype are matched; any other value, including
            // an unset type, leaves the button icon as it is.
            switch (Parameters.nuovotermostato.devicetype)
            {
                case "Termostato":
                    btntipo.SetCompoundDrawablesWithIntrinsicBounds(Resources.GetDrawable(Resource.Drawable.ttouch),
                                                        null,
                                                        null,
                                                        null);
                    break;

                case "CronoTermostato":
                    btntipo.SetCompoundDrawablesWithIntrinsicBounds(Resources.GetDrawable(Resource.Drawable.green),
                                                        null,
                                                        null,
                                                        null);
                    break;


            }
            btnLocalita.SetCompoundDrawablesWithIntrinsicBounds(Resources.GetDrawable(Resource.Drawable.appmap),
                                                        null,
                                                        null,
                                                        null);
            // This handler is attached each time OnStart runs.
            btnLocalita.Click += (sender, e) =>
            {
                // While mapisdisplayed is true, a tap opens no second map. The flag is set after
                // the map is launched and reset to false at the end of OnStart when this form
                // shows again.
                if (Parameters.mapisdisplayed == false)
                {
                    Parameters.insertpoint = true;
                    Intent intentmap = new Intent(this, typeof(Mappa));
                    Parameters.positionfix = false;
                    // Text typed so far is copied into the working entry before the map opens, so
                    // it is not lost. Empty fields leave the entry's existing name or number
                    // alone.
                    if (txtnome.Text != "")
                        Parameters.nuovotermostato.devicename = txtnome.Text;
                    if (txtnumero.Text != "")
                        Parameters.nuovotermostato.devicenumber = txtnumero.Text;
                    StartActivity(intentmap);
                    Parameters.mapisdisplayed = true;
                }
            };

            Parameters.mapisdisplayed = false;
        }
        /// <summary>
        /// Does nothing unless both name and number are filled in. On a duplicate it shows a toast
        /// and returns without saving.
        /// </summary>
        private void Insertnew() {
            try {
                if (txtnome.Text != "" && txtnumero.Text != "") {
                    bool isPresent;
                    string msg;

                    // Verifica se è presente il nome

                    // già presente
                    if (Parameters.ListaTermostati.ContainsKey(txtnome.Text)) {
                        isPresent = true;
                        // When editing, a name match with the device being edited is not a clash.
                        // Example: editing "Casa" and keeping the name "Casa" finds the key, sees
                        // it holds selecteddevice, and passes.
                        if (Parameters.IsModifyMode) {
                            if (Parameters.ListaTermostati[txtnome.Text] == Parameters.selecteddevice)
                                isPresent = false;
                        }
                        if (isPresent) {
                            msg = this.Resources.GetString(Resource.String.msgNamePresent);
                            Toast.MakeText(this, msg, ToastLength.Short).Show();
                            return;
                        }

                    }
                    // Verifica se è presente il numero
                    isPresent = false;
                    // Scans every entry for the same number. The first match that is not the
                    // device being edited stops the scan, and its name is added to the message.
                    string presentname = "";
                    foreach (termostato t in Parameters.ListaTermostati.Values) {
                        if (t.devicenumber == txtnumero.Text) {
                            isPresent = true;
                            presentname = t.devicename;
                            if (Parameters.IsModifyMode) {
                                if (t == Parameters.selecteddevice)
                                    isPresent = false;
                            }
                            if (isPresent)
                                break;
                        }
                    }

                    if (isPresent) {
                        msg = this.Resources.GetString(Resource.String.msgNumberPresent) + presentname;
                        Toast.MakeText(this, msg, ToastLength.Short).Show();
                        return;
                    }

                    // A latitude and longitude of both 0 are taken as no location chosen. The user
                    // is asked whether to pick one; answering no saves the entry without a
                    // location.
                    if (Parameters.nuovotermostato.lat == 0 && Parameters.nuovotermostato.lon == 0) {
                        var locationrequest = this.Resources.GetString(Resource.String.msglocationrequest);
                        var yes = this.Resources.GetString(Resource.String.msgYes);
                        var no = this.Resources.GetString(Resource.String.msgNo);
                        var alert = new AlertDialog.Builder(this);
                        alert.SetPositiveButton(yes, clickYes);
                        alert.SetNegativeButton(no, clickNo);
                        alert.SetMessage(locationrequest);
                        alert.Show();
                    }
                    else {
                        confirminsert();
                    }
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Empty on purpose: the dialog closes and the form stays open, so the user can pick a
        /// location with the map button.
        /// </summary>
        protected void clickYes(object obj, DialogClickEventArgs ev) {
        }

        protected void clickNo(object obj, DialogClickEventArgs ev) {
            confirminsert();
        }

        /// <summary>
        /// Reached only after Insertnew's uniqueness checks, directly or through the dialog's No
        /// button. The text fields are the final name and number.
        /// </summary>
        private void confirminsert() {
            Parameters.nuovotermostato.devicename = txtnome.Text;
            Parameters.nuovotermostato.devicenumber = txtnumero.Text;

            if (Parameters.IsModifyMode) {
                // modifica
                if (txtnome.Text != Parameters.oldkey) {
                    Parameters.ListaTermostati.Remove(Parameters.oldkey);
                    Parameters.ListaTermostati.Add(txtnome.Text, Parameters.nuovotermostato);
                }
                else
                    Parameters.ListaTermostati[Parameters.oldkey] = Parameters.nuovotermostato;

            }
            else {
                // aggiunta
                Parameters.ListaTermostati.Add(txtnome.Text, Parameters.nuovotermostato); // Inserisce il nuovo termostato nella lista
            }


            // Changes are persisted here, after the map has been updated.
            Parameters.savesettings(); // Salva le impostazioni

            string msg;
            msg = this.Resources.GetString(Resource.String.msgInsert);
            Toast.MakeText(this, msg, ToastLength.Short).Show();





            DisposeResources();
        }

        /// <summary>
        /// Clears the shared working entry and closes the form, returning to the screen that opened
        /// it.
        /// </summary>
        private void DisposeResources() {
            try {
                Parameters.nuovotermostato = null;
                this.Finish();
            }
            catch {
            }
        }
    }

}
