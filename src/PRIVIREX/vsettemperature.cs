/*
 * Drives a thermostat screen for the device in Parameters.selecteddevice. It loads four stored
 * setpoints (summer or winter, by day or night) and the measured temperature, and lets the user
 * edit the active setpoint and toggle mode, day/night and power. Changes go out as an SMS text to
 * the device number, either as a settings message or as a status request. A 10 s timer reads the
 * newest inbox SMS from that number and decodes the reply into the display. System.Timers
 * callbacks run off the UI thread and hand UI work back through RunOnUiThread. On destroy, the
 * edited state is written back to Parameters.ListaTermostati and saved.
 */
using System;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using System.Threading;
using Calnetra.Ssb.Framework.Net.Sms;
using Calnetra.Ssb.Framework.Net.Sms.Queue;
using Android.Net;
using Android.Graphics;
using System.Timers;
using Android.Database;
using TextView = Android.Widget.TextView;
using Android.Telephony;
using Button = Android.Widget.Button;


namespace PRIVIREX
{
    [Activity(Label = "PRIVIREX+")]
    public partial class vsettemperature : Activity
    {
        /// <summary>
        /// Setpoint currently shown on D4-D6 and edited by the +/- buttons. ReadCurTemp copies it
        /// from one of the four stored setpoints and SetCurTemp writes it back to the same one,
        /// picked by estateinverno and giornonotte.
        /// </summary>
        private decimal curtemp = 20;
        private decimal tempreceived = 20; //eseguo separatamente la conversione dei valori decimali
        /// <summary>
        /// The four stored setpoints, one per season and day/night combination.
        /// GetInfoForSelectedDevice fills them from the device's three-character strings and
        /// savestatus writes them back.
        /// </summary>
        private decimal tempgiornoestate = 20;
        private decimal tempnotteestate = 20;
        private decimal tempgiornoinverno = 20;
        private decimal tempnotteinverno = 20;

        /// <summary>
        /// Step sizes for IncrementTemp and DecrementTemp. They are also the half-width of the
        /// flame band in GestisceGraficaFiammella; rangeEstate is used when estateinverno is true
        /// and rangeInverno otherwise.
        /// </summary>
        private decimal rangeInverno = Convert.ToDecimal(0.2);
        private decimal rangeEstate = Convert.ToDecimal(0.5);
        
        /// <summary>
        /// Lower and upper limits for each season and day/night combination. NormalizzaTemperatura
        /// and the increment/decrement methods clamp curtemp to them.
        /// </summary>
        private int mintempestategiorno = 15;
        private int mintempestatenotte = 10;

        private int mintempinvernogiorno = 5;
        private int mintempinvernonotte = 2;

        private int maxtempestategiorno = 35;
        private int maxtempestatenotte = 30; 
        
        private int maxtempinvernogiorno = 30;
        private int maxtempinvernonotte = 25; 

        
        
        /// <summary>
        /// Signal value copied from the device record. GestisceGraficaGSM maps it to an antenna
        /// image and prints it in lblGSM.
        /// </summary>
        private int gsmfield = 0;
        /// <summary>
        /// Copied from selecteddevice.lastmsg in GetInfoForSelectedDevice.
        /// </summary>
        private string strultimomsg;

        /// <summary>
        /// Per-setpoint edit flags set by testchanged. sendtemp puts only flagged setpoints into
        /// the settings message and sends the others as "000".
        /// </summary>
        private bool variatagiornoestate = false;
        private bool variatanotteestate = false;
        
        private bool variatagiornoinverno = false;
        private bool variatanotteinverno = false;

        /// <summary>
        /// Switch-on and switch-off thresholds, recomputed on each call of GestisceGraficaFiammella
        /// when the relay state is unknown.
        /// </summary>
        private decimal flameon = 0;
        private decimal flameoff = 0;

        /// <summary>
        /// True while the backlight timer runs. SetInfoStatus skips decoding incoming data while it
        /// is set.
        /// </summary>
        private bool retroilluminazione = false;

        /// <summary>
        /// Frame counter for the startup antenna animation, stepped from 0 to 4 and then reset.
        /// </summary>
        private int curAnimAntenna = 0;

        /// <summary>
        /// Season flag. True selects the estate setpoints, limits and rangeEstate, and is sent as
        /// "1".
        /// </summary>
        private bool estateinverno = false;
        /// <summary>
        /// True selects the giorno setpoints, false the notte ones. It is sent as "1" or "0".
        /// </summary>
        private bool giornonotte = false;
        /// <summary>
        /// Re-entrancy guard. Most click handlers run their body only when it is false and set it
        /// for the duration of the body.
        /// </summary>
        private bool waitoperation = false;
        /// <summary>
        /// Digit drawables indexed by digit value, so Numbers[7] is the image for 7.
        /// </summary>
        private int[] Numbers = new int[] { Resource.Drawable.ds_0, Resource.Drawable.ds_1, Resource.Drawable.ds_2, Resource.Drawable.ds_3, Resource.Drawable.ds_4, Resource.Drawable.ds_5, Resource.Drawable.ds_6, Resource.Drawable.ds_7, Resource.Drawable.ds_8, Resource.Drawable.ds_9 };
        /// <summary>
        /// Index 0 is the image used while the backlight is on, index 1 the image set once it times
        /// out.
        /// </summary>
        private int[] ImmTermostato = new int[] { Resource.Drawable.termostato3, Resource.Drawable.termostato };

        private System.Timers.Timer timretroilluminazione;
        private System.Timers.Timer timedisabledcontrols;
        private System.Timers.Timer timAnimationAntenna;
        private System.Timers.Timer timDevStatus;

        private ImageView imgfiamma;
        private ImageView imgtermostato;
        private ImageView imgriquadro1;
        private ImageView imgriquadro2;
        private ImageView imgantenna;
        private ImageView imgMsg;
        private ImageView p1;
        private ImageView p2;

        /// <summary>
        /// The on/off timer ticks every 500 ms, and tickonoff counts those ticks until TurnOn fires
        /// after the second one.
        /// </summary>
        private System.Timers.Timer timonoff;
        private int tickonoff = 0;

        /// <summary>
        /// Backlight tick counter, at rest at 1. StartInfoStatus polls SMS only while it equals 1,
        /// so it skips polling between a backlight tick and the matching stopretroilluminazione.
        /// </summary>
        private int mstate=1;

        private Button btnincrement;
        private Button btndecrement;
        private Button btnOn;
        private Button btnEstInv;
        private Button btngiornonotte;
        private Button btnsend;
        private Button btnacq;
        private Button btnsendWait;
        private Button btnacqWait;

        private TextView lblGSM;
        private TextView lblinfostatus;
        private LinearLayout container;
        private AbsoluteLayout TermoControls;
        
        private ImageView D1;
        private ImageView D2;
        private ImageView D3;
        private ImageView D4;
        private ImageView D5;
        private ImageView D6;
        
        /// <summary>
        /// Power flag, starting true. GetInfoForSelectedDevice toggles it through DeviceOnOff when
        /// the device record differs, so the on/off display is drawn along the way.
        /// </summary>
        private bool OnOff = true;

        /// <summary>
        /// Size and padding captured from imgtermostato by GetRiferimenti.
        /// </summary>
        private decimal Larghezzarif = 0;
        private decimal Altezzarif = 0;
        private decimal Toprif = 0;
        private decimal LeftRif = 0;

        /// <summary>
        /// Relay state reported by the device. 0 hides the flame and 1 shows it. Any other value,
        /// including the -1 set after a local edit, makes GestisceGraficaFiammella estimate the
        /// flame from setpoint and measured temperature.
        /// </summary>
        private int currentrele = -1;
        /// <summary>
        /// Set by a long press on the thermostat image. btnEstInv switches season only while it is
        /// true, and DisabledControls and DisposeResources clear it.
        /// </summary>
        private bool cansetestateinverno = false;

        /// <summary>
        /// Number of 4 s ticks counted by the disable-controls timer since it last reset.
        /// DisabledControls reads it to decide how much to hide.
        /// </summary>
        private int mstateenabledcontrols = 0;

        /// <summary>
        /// Held true around each sendmessage call, so sendtemp and GetStatus ignore a nested
        /// request during the send.
        /// </summary>
        private bool requestSMS = false;

        /// <summary>
        /// Set by VariatiParametri when there are local edits not yet sent, and cleared by a
        /// successful sendmessage. While it is true, SetInfoStatus does not overwrite the display
        /// with received data.
        /// </summary>
        private bool isChanged = false;

        private Thread trsms;

        /// <summary>
        /// Guard that keeps StartInfoStatus from starting a second poll while one is running.
        /// </summary>
        private bool ontestnewSMS = false;
        protected override void OnCreate(Bundle bundle)
        {
            // Views must exist before handlers, loaded values and the display are set up, so
            // InitInterface runs first. GetInfoForSelectedDevice then has to run before
            // ReadCurTemp so curtemp picks up the loaded setpoint.
            base.OnCreate(bundle);

            // Create your application here
            this.InitInterface();
            // Both highlight boxes start hidden. The first appears on a long press of the
            // thermostat image, the second when EnabledControls runs with the device on.
            this.imgriquadro1.Visibility = ViewStates.Invisible;
            this.imgriquadro2.Visibility = ViewStates.Invisible;

            this.SetHandlers();
            this.GetInfoForSelectedDevice();
            this.ReadCurTemp();
            // Disposes any existing animation timer before StartTimerAnimationAntenna creates a
            // new one.
            StopTimerAnimationAntenna();

            this.StartTimerAnimationAntenna();
            this.impostadisplay();
            // Starts with no pending edits so the first poll in startimDevStatus may apply
            // received data.
            this.isChanged = false;
            this.btnsendWait.Visibility = ViewStates.Invisible;
            this.btnacqWait.Visibility = ViewStates.Invisible;
            this.btnacq.Visibility = ViewStates.Visible;
            this.btnsend.Visibility = ViewStates.Visible;
            // The layout chosen by InitInterface may not contain this label, so it is null-checked
            // here and everywhere else.
            if (this.lblinfostatus != null)
                this.lblinfostatus.SetText("", null);
            this.imgMsg.SetImageBitmap(null);
            // Runs one poll immediately and then starts the 10 s polling timer.
            this.startimDevStatus();
        }

        /// <summary>
        /// Chooses the layout by Parameters.largezzadisplay and caches every view the activity
        /// uses.
        /// </summary>
        private void InitInterface()
        {
            try
            {
                try
                {
                    // Width over 1500 picks the _L layout, 241 to 1500 the normal one, and 240 or
                    // less the M layout; for example, 720 loads settempoperatore. A failed
                    // SetContentView is swallowed, and the lookups below then leave fields null.
                    if (Parameters.largezzadisplay>240)
                    {
                        if (Parameters.largezzadisplay > 1500)
                            SetContentView(Resource.Layout.settempoperatore_L);
                        else
                            SetContentView(Resource.Layout.settempoperatore);
                    }
                    else
                        SetContentView(Resource.Layout.settempoperatoreM);
                    
                }
                catch { }
                this.imgtermostato = this.FindViewById<ImageView>(Resource.Id.imgtermostato);
                GetRiferimenti();

                this.imgfiamma = this.FindViewById<ImageView>(Resource.Id.imgfiamma);
                
                this.D1 = this.FindViewById<ImageView>(Resource.Id.D1);
                this.D2 = this.FindViewById<ImageView>(Resource.Id.D2);
                this.D3 = this.FindViewById<ImageView>(Resource.Id.D3);
                this.D4 = this.FindViewById<ImageView>(Resource.Id.D4);
                this.D5 = this.FindViewById<ImageView>(Resource.Id.D5);
                this.D6 = this.FindViewById<ImageView>(Resource.Id.D6);
                this.p1 = this.FindViewById<ImageView>(Resource.Id.imgpuntoviola);
                this.p2 = this.FindViewById<ImageView>(Resource.Id.imgpuntoviola2);
                this.imgriquadro1 = this.FindViewById<ImageView>(Resource.Id.imgquadratino);
                this.imgriquadro2 = this.FindViewById<ImageView>(Resource.Id.imgquadratino2);
                this.imgantenna = this.FindViewById<ImageView>(Resource.Id.imgantenna);
                this.imgMsg = this.FindViewById<ImageView>(Resource.Id.imgmessage);
                
                this.btnsend = this.FindViewById<Button>(Resource.Id.btnsend);
                this.btnOn = this.FindViewById<Button>(Resource.Id.btnOn);
                this.btnEstInv = this.FindViewById<Button>(Resource.Id.btnEstInv);
                this.btngiornonotte = this.FindViewById<Button>(Resource.Id.btngiornonotte);
                this.btnincrement = this.FindViewById<Button>(Resource.Id.btnincrement);
                this.btndecrement = this.FindViewById<Button>(Resource.Id.btndecrement);

                this.btnacq = this.FindViewById<Button>(Resource.Id.btnacq);

                this.lblinfostatus = this.FindViewById<TextView>(Resource.Id.lblinfostatus);
                this.lblGSM = this.FindViewById<TextView>(Resource.Id.lblGSM);
                this.btnsendWait = this.FindViewById<Button>(Resource.Id.btnsendWait);
                this.btnacqWait = this.FindViewById<Button>(Resource.Id.btnacqWait);

                this.container = this.FindViewById<LinearLayout>(Resource.Id.container);

                this.TermoControls = this.FindViewById<AbsoluteLayout>(Resource.Id.termocontrols);

            }
            catch
            { }
        }

        /// <summary>
        /// Copies the thermostat image's current size and padding into the reference fields. It is
        /// called from InitInterface right after the image is found.
        /// </summary>
        private void GetRiferimenti()
        {
            try
            {
                if (Parameters.largezzadisplay<330)
                {
                }
                this.Larghezzarif = this.imgtermostato.Width;
                this.Altezzarif = this.imgtermostato.Height;
                this.Toprif = this.imgtermostato.PaddingTop;
                this.LeftRif = this.imgtermostato.PaddingLeft;
            }
            catch { }
        }

        private void Resizeobj()
        {
            try
            {
                
            }
            catch { }
        }

        /// <summary>
        /// Wires every button and image event. Each handler reaches GestioneRetroIlluminazione or a
        /// confirmation dialog, so any touch also relights the screen and postpones hiding the
        /// controls.
        /// </summary>
        private void SetHandlers()
        {


            try
            {
                
                this.imgtermostato.Click += delegate
                    {
                        this.waitoperation = true;
                        this.GestioneRetroIlluminazione();
                        this.waitoperation = false;
                    };

                

                // A long press arms the season switch through longpressondevice.
                this.imgtermostato.LongClick += delegate
                    {
                        this.longpressondevice();
                    };

                // A long press on the power button toggles on/off locally. Nothing is sent until
                // the user confirms a send.
                this.btnOn.LongClick += delegate
                {
                    this.longpressOnButton();
                };

                this.btnEstInv.Click += delegate
                {
                    if (!this.waitoperation)
                    {
                        this.waitoperation = true;
                        this.GestioneRetroIlluminazione();
                        // The season changes only after a long press on the thermostat image has
                        // set cansetestateinverno; otherwise the click only relights and redraws.
                        // SetCurTemp stores the edited value into the old season's slot before the
                        // flag flips, and ReadCurTemp then loads the new slot.
                        if (this.cansetestateinverno)
                        {
                            this.SetCurTemp();
                            this.estateinverno = !this.estateinverno;
                            this.VariatiParametri();
                            this.ReadCurTemp();
                        }
                        this.impostadisplay();
                        this.waitoperation = false;
                    }
                };

                // Same store, flip and reload sequence as the season button, but with no
                // long-press gate.
                this.btngiornonotte.Click += delegate {
                    if (!this.waitoperation)
                    {
                        waitoperation = true;
                        this.SetCurTemp();
                        this.GestioneRetroIlluminazione();
                        this.giornonotte = !this.giornonotte;
                        this.VariatiParametri();
                        this.ReadCurTemp();
                        this.impostadisplay();
                        this.waitoperation = false;
                    }
                };
                
                this.btnincrement.Click += delegate
                {
                    if (!this.waitoperation)
                    {
                        this.waitoperation = true;
                        this.GestioneRetroIlluminazione();
                        this.IncrementTemp();
                        this.waitoperation = false;
                    }
                };
                
                this.btndecrement.Click += delegate
                {
                    if (!this.waitoperation)
                    {
                        waitoperation = true;
                        this.GestioneRetroIlluminazione();
                        this.DecrementTemp();
                        this.waitoperation = false;
                    }
                };

                // The send button has no waitoperation guard. The confirmation dialog runs
                // sendtemp only on Yes.
                this.btnsend.Click += delegate
                {
                    this.confirmsendtemp();
                };
                

                this.btnacq.Click +=delegate {
                    if (!this.waitoperation)
                    {
                        waitoperation = true;
                        this.confirmrequest();
                        waitoperation = false;
                    }
                };

                // The wait-state buttons that replace send and request after a message is sent
                // behave the same as the normal ones, so the user can resend.
                this.btnsendWait.Click += delegate
                {
                    this.confirmsendtemp();
                };

                this.btnacqWait.Click += delegate
                {
                    if (!this.waitoperation)
                    {
                        waitoperation = true;
                        this.confirmrequest();
                        waitoperation = false;
                    }
                };

            }
            catch { }

        }


        /// <summary>
        /// Centres the thermostat by setting the container's left padding to half the free space
        /// along the shorter side. For a 720x1280 container and a 600-wide image, pad is
        /// (720-600)/2 = 60. In landscape the height difference is used instead.
        /// </summary>
        public override void OnWindowFocusChanged(bool hasFocus)
        {
            base.OnWindowFocusChanged(hasFocus);
            int wp = this.container.MeasuredWidth;
            int hp = this.container.MeasuredHeight;
            int wtermo = this.imgtermostato.MeasuredWidth;
            int htermo = this.imgtermostato.MeasuredHeight;
            int pad = 0;
            if (wp < hp)
            {
                // The division is integer, so an odd difference loses its half pixel before
                // Convert.ToInt32.
                pad = Convert.ToInt32((wp - wtermo)/2);
            }
            else
            {
                pad = Convert.ToInt32((hp - htermo)/2);
            }
            // If the image is larger than the container, the difference is negative and is clamped
            // to 0.
            if (pad < 0)
                pad = 0;
            this.container.SetPadding(pad, 0, 0, 0);
        }

        protected override void OnDestroy()
        {
            try
            {
                // State is saved before the timers are torn down. base.OnDestroy sits in finally
                // so it runs even if saving throws.
                this.savestatus();
                this.DisposeResources();
            }
            catch { }
            finally
            {
                base.OnDestroy();
            }
        }

        private void GestisciIconeMeteo()
        {
            try
            {
            }
            catch { }
        }

        /// <summary>
        /// Loads the selected device's stored values into the fields and sets the title.
        /// </summary>
        private void GetInfoForSelectedDevice()
        {
            try
            {
                Title = "PRIVIREX+ " + Parameters.selecteddevice.devicename + "(" + Parameters.selecteddevice.devicenumber + ")";
                // Each stored temperature is a three-digit string: two integer digits and one
                // tenth. For example, "215" gives 21 + 5/10 = 21.5. A malformed string throws, and
                // the catch leaves that field and all later ones unchanged.
                this.tempgiornoestate = Math.Round(Convert.ToDecimal(Parameters.selecteddevice.devicestrGiornoEstate.Substring(0, 2)) + Convert.ToDecimal(Parameters.selecteddevice.devicestrGiornoEstate.Substring(2, 1)) / 10, 1);
                this.tempnotteestate = Math.Round(Convert.ToDecimal(Parameters.selecteddevice.devicestrNotteEstate.Substring(0, 2)) + Convert.ToDecimal(Parameters.selecteddevice.devicestrNotteEstate.Substring(2, 1)) / 10, 1);
                
                this.tempgiornoinverno = Math.Round(Convert.ToDecimal(Parameters.selecteddevice.devicestrGiornoInverno.Substring(0, 2)) + Convert.ToDecimal(Parameters.selecteddevice.devicestrGiornoInverno.Substring(2, 1)) / 10, 1);
                this.tempnotteinverno = Math.Round(Convert.ToDecimal(Parameters.selecteddevice.devicestrNotteInverno.Substring(0, 2)) + Convert.ToDecimal(Parameters.selecteddevice.devicestrNotteInverno.Substring(2, 1)) / 10, 1);

                this.tempreceived = Math.Round(Convert.ToDecimal(Parameters.selecteddevice.devicestrTemperaturaRilevata.Substring(0, 2)) + Convert.ToDecimal(Parameters.selecteddevice.devicestrTemperaturaRilevata.Substring(2, 1)) / 10, 1);

                this.estateinverno = Parameters.selecteddevice.deviceEstateInverno;
                this.giornonotte = Parameters.selecteddevice.deviceGiornoNotte;
                this.currentrele = Parameters.selecteddevice.deviceRele;
                this.strultimomsg = Parameters.selecteddevice.lastmsg;
                this.gsmfield = Parameters.selecteddevice.deviceGSM;
                
                // OnOff is only toggled here, so DeviceOnOff runs only when the device record
                // disagrees with the current flag.
                if (!(this.OnOff == Parameters.selecteddevice.deviceOnOff))
                 DeviceOnOff();

            }
            catch
            {
            }
        }

        /// <summary>
        /// Restores the normal send and request buttons and hides their wait-state twins.
        /// </summary>
        private void setbuttonsnormalstate()
        {
            try
            {
                this.btnsendWait.Visibility = ViewStates.Invisible;
                this.btnacqWait.Visibility = ViewStates.Invisible;
                this.btnacq.Visibility = ViewStates.Visible;
                this.btnsend.Visibility = ViewStates.Visible;
            }
            catch (Exception)
            {
            }
        }
        
        /// <summary>
        /// Copies into curtemp the stored setpoint selected by the two flags: giornonotte picks day
        /// or night and estateinverno picks summer or winter.
        /// </summary>
        private void ReadCurTemp()
        {
            try
            {
                if (this.giornonotte)
                {
                    if (this.estateinverno)
                    {
                        this.curtemp = tempgiornoestate;
                    }
                    else
                    {
                        this.curtemp = tempgiornoinverno;
                    }
                }
                else
                {
                    if (this.estateinverno)
                    {
                        this.curtemp = tempnotteestate;
                    }
                    else
                    {
                        this.curtemp = tempnotteinverno;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Inverse of ReadCurTemp. Writes curtemp into the slot for the current flags, so it must
        /// run before either flag is flipped, or the edit lands in the wrong slot.
        /// </summary>
        private void SetCurTemp()
        {
            try
            {
                if (this.estateinverno)
                {
                    if (this.giornonotte)
                    {
                        this.tempgiornoestate = this.curtemp;
                    }
                    else
                    {
                        this.tempnotteestate = this.curtemp;
                    }
                }
                else
                {
                    if (this.giornonotte)
                    {
                        this.tempgiornoinverno = this.curtemp;
                    }
                    else
                    {
                        this.tempnotteinverno = this.curtemp;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Writes all temperatures back as three-character strings, along with the flags, relay,
        /// power and signal, into the ListaTermostati entry keyed by device name, then persists the
        /// settings. A missing key throws and the catch skips the save.
        /// </summary>
        private void savestatus()
        {
            
            try
            {
                string tgiornoestate = ReturnStringFromTempValue(this.tempgiornoestate);
                string tnotteestate = ReturnStringFromTempValue(this.tempnotteestate);
                string tgiornoinverno = ReturnStringFromTempValue(this.tempgiornoinverno);
                string tnotteinverno = ReturnStringFromTempValue(this.tempnotteinverno);
                string treceived = ReturnStringFromTempValue(this.tempreceived);

                string devicename = Parameters.selecteddevice.devicename;
                Parameters.ListaTermostati[devicename].devicestrTemperaturaRilevata = treceived;
                
                Parameters.ListaTermostati[devicename].devicestrGiornoEstate = tgiornoestate;
                Parameters.ListaTermostati[devicename].devicestrNotteEstate = tnotteestate;
                
                Parameters.ListaTermostati[devicename].devicestrGiornoInverno = tgiornoinverno;
                Parameters.ListaTermostati[devicename].devicestrNotteInverno = tnotteinverno;
                
                Parameters.ListaTermostati[devicename].deviceEstateInverno = this.estateinverno;
                Parameters.ListaTermostati[devicename].deviceGiornoNotte = this.giornonotte;

                Parameters.ListaTermostati[devicename].deviceRele = currentrele;
                Parameters.ListaTermostati[devicename].deviceOnOff = this.OnOff;
                Parameters.ListaTermostati[devicename].deviceGSM = this.gsmfield;

                Parameters.savesettings();
            }
            catch { }
        }

        /// <summary>
        /// Turns a temperature into the three-digit form GetInfoForSelectedDevice parses. It rounds
        /// to one decimal, strips the separator, adds a leading "0" below 10 and a trailing "0" if
        /// still short.
        /// </summary>
        private string ReturnStringFromTempValue(decimal value)
        {
            try
            {
                string tout = "";
                decimal tvalue = Math.Round(value,1);
                string t = tvalue.ToString().Replace(",", "");
                t = t.Replace(".", "");
                // Traces: 21.5 becomes "215"; 8.5 becomes "85" and then "085"; 9 becomes "9", then
                // "09", then "090"; a scale-0 value of 20 becomes "200".
                if (tvalue < 10)
                {
                    tout = "0" + t;
                    if (tout.Length < 3)
                        tout += "0";
                }
                else
                {
                    if (t.Length < 3)
                        tout = t + "0";
                    else
                        tout = t;
                }
                return tout;
                
            }
            catch { return ""; }

        }

        /// <summary>
        /// Stops all five timers and resets the interaction counters and flags.
        /// </summary>
        private void DisposeResources()
        {
            try
            {
                this.stoptimDevStatus();
                this.stopretroilluminazione();
                this.StopTimerAnimationAntenna();
                this.StopTimerOnOff();
                this.StoptimerDisabledControls();
                this.waitoperation = false ;
                this.tickonoff = 0;
                this.cansetestateinverno = false;
                this.mstateenabledcontrols = 0;
            }
            catch { }
        }

        /// <summary>
        /// Marks that there are unsent edits and shows the received-message icon.
        /// </summary>
        private void VariatiParametri()
        {
            try
            {
                this.isChanged = true;
                this.imgMsg.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.msg_ric));
                this.imgMsg.Visibility = ViewStates.Visible;
            }
            catch { }
        }

        /// <summary>
        /// Creates the 500 ms on/off timer only if none exists, so repeated switch-ons do not stack
        /// timers.
        /// </summary>
        private void StartTimerOnoff()
        {
            if (this.timonoff == null)
            {
                this.timonoff = new System.Timers.Timer(500);
                this.timonoff.Elapsed += new ElapsedEventHandler(tickontimerOnOff);
                this.timonoff.Start();
            }
        }

        /// <summary>
        /// Returns true only when a timer existed and was disposed.
        /// </summary>
        private bool StopTimerOnOff()
        {
            try
            {
                if (this.timonoff != null)
                {
                    if (this.timonoff.Enabled)
                        this.timonoff.Stop();
                    this.timonoff.Dispose();
                    this.timonoff = null;
                    return true;
                }
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. On the second tick, about 1 s after switching on, it
        /// resets the count and marshals TurnOn to the UI thread.
        /// </summary>
        private void tickontimerOnOff(object sender, ElapsedEventArgs e)
        {
            
            try
            {
                this.tickonoff++;
                if (this.tickonoff >= 2)
                {
                    this.tickonoff = 0;
                    this.RunOnUiThread(TurnOn);
                }
            }
            catch { }


        }


        /// <summary>
        /// Ends the power-on sequence. It disposes the on/off and disable-controls timers, re-shows
        /// the tenths digit and point that DeviceOnOff hid, shows the controls and redraws.
        /// </summary>
        private void TurnOn()
        {
            if (this.timonoff != null)
            {
                this.timonoff.Stop();
                this.timonoff.Dispose();
                this.timonoff = null;
                this.mstateenabledcontrols = 0;
            }
            if (this.timedisabledcontrols != null)
            {
                this.timedisabledcontrols.Stop();
                this.timedisabledcontrols.Dispose();
                this.timedisabledcontrols = null;
            }
            this.D6.Visibility = ViewStates.Visible;
            this.p2.Visibility = ViewStates.Visible;
            this.EnabledControls();
            this.impostadisplay();

        }


        /// <summary>
        /// Flips OnOff and draws fixed drawables on D4-D6 in place of the setpoint digits.
        /// GestisceTemperaturaImpostata draws digits only while OnOff is true.
        /// </summary>
        private void DeviceOnOff()
        {
            try
            {
                this.OnOff = !this.OnOff;
                // Switching on shows a placeholder and hides the tenths digit until the 500 ms
                // timer reaches TurnOn.
                if (this.OnOff)
                {
                    this.D4.Visibility = ViewStates.Visible;
                    this.D5.Visibility = ViewStates.Visible;
                    this.D4.SetImageResource(Resource.Drawable.ds_0);
                    this.D5.SetImageResource(Resource.Drawable.ds__);
                    this.D6.Visibility = ViewStates.Invisible;
                    this.p2.Visibility = ViewStates.Invisible;
                    this.StartTimerOnoff();
                }
                else
                {
                    // Switching off hides every control that adjusts temperature or mode. btnOn
                    // stays visible so a long press can switch back on.
                    this.D4.SetImageResource(Resource.Drawable.ds_0);
                    this.D5.SetImageResource(Resource.Drawable.ds_o);
                    this.D6.SetImageResource(Resource.Drawable.ds_o);
                    this.p2.Visibility = ViewStates.Invisible;
                    this.btnEstInv.Visibility = ViewStates.Invisible;
                    this.btngiornonotte.Visibility = ViewStates.Invisible;
                    this.imgriquadro1.Visibility = ViewStates.Invisible;
                    this.imgriquadro2.Visibility = ViewStates.Invisible;
                    this.imgfiamma.Visibility = ViewStates.Invisible;
                    this.btnincrement.Visibility = ViewStates.Invisible;
                    this.btndecrement.Visibility = ViewStates.Invisible;
                }
            }
            catch { }
        }

        /// <summary>
        /// Creates a new 4 s timer on each call. It is started from stopretroilluminazione once the
        /// backlight goes out.
        /// </summary>
        private void StartTimerForDisableControls()
        {
            try
            {
                this.timedisabledcontrols = new System.Timers.Timer(4000);
                this.timedisabledcontrols.Elapsed += new ElapsedEventHandler(tickdisabledcontrols);
                this.timedisabledcontrols.Start();
            }
            catch { }
        }

        private void tickdisabledcontrols(object sender, ElapsedEventArgs e)
        {
            try
            {
                // The count is tested before it is incremented. Ticks one and two only count, so
                // DisabledControls is first posted on tick three, about 12 s after the backlight
                // ends.
                if (this.mstateenabledcontrols > 1)
                {
                    this.RunOnUiThread(DisabledControls);
                }
                this.mstateenabledcontrols++;
            }
            catch { }
        }

        private void StoptimerDisabledControls()
        {
            try
            {
                if (this.timedisabledcontrols != null)
                {
                    if (this.timedisabledcontrols.Enabled)
                        this.timedisabledcontrols.Stop();
                    this.timedisabledcontrols.Dispose();
                    this.timedisabledcontrols = null;
                }
            }
            catch { }
        }

        /// <summary>
        /// Hides the editing controls on the UI thread and cancels the season-switch arm.
        /// </summary>
        private void DisabledControls()
        {
            try
            {
                this.btnincrement.Visibility = ViewStates.Invisible;
                this.btndecrement.Visibility = ViewStates.Invisible;
                this.imgriquadro1.Visibility = ViewStates.Invisible;
                this.imgriquadro2.Visibility = ViewStates.Invisible;
                this.cansetestateinverno = false;
                // When the device is off, it returns early until the tick count exceeds 3. The
                // flame, mode buttons and power button therefore stay visible at least one more
                // tick. Once they are hidden, the timer is stopped and the count reset.
                if (!this.OnOff)
                { 
                    if (this.mstateenabledcontrols > 3)
                    {
                        this.imgfiamma.Visibility = ViewStates.Invisible;
                        this.btnEstInv.Visibility = ViewStates.Invisible;
                        this.btngiornonotte.Visibility = ViewStates.Invisible;
                        this.btnOn.Visibility = ViewStates.Invisible;
                    }
                    else
                        return;
                }
                else
                {
                    this.btnOn.Visibility = ViewStates.Invisible;
                }
                this.StoptimerDisabledControls();
                this.mstateenabledcontrols = 0;
                
            }
            catch { }
        }

        /// <summary>
        /// Shows the power button always, and the adjustment controls only when the device is on.
        /// imgriquadro1 is left to longpressondevice.
        /// </summary>
        private void EnabledControls()
        {
            try
            {
                this.btnOn.Visibility = ViewStates.Visible;
                if (this.OnOff)
                {
                    this.btnincrement.Visibility = ViewStates.Visible;
                    this.btndecrement.Visibility = ViewStates.Visible;
                    this.btnEstInv.Visibility = ViewStates.Visible;
                    this.btngiornonotte.Visibility = ViewStates.Visible;
                    this.imgriquadro2.Visibility = ViewStates.Visible;
                    this.imgfiamma.Visibility = ViewStates.Visible;
                }
            }
            catch { }
        }

        /// <summary>
        /// Called on each user action. It cancels any pending hide, re-shows the controls, lights
        /// the thermostat image and restarts the 5 s backlight countdown.
        /// </summary>
        private void GestioneRetroIlluminazione()
        {
            try
            {
                this.StoptimerDisabledControls();
                this.mstateenabledcontrols = 0;
                this.EnabledControls();
                this.imgtermostato.SetImageResource(this.ImmTermostato[0]);
                // Setting Interval on an enabled System.Timers.Timer restarts its count, so each
                // touch pushes the timeout 5 s forward instead of creating a second timer.
                if ((this.timretroilluminazione != null) && this.timretroilluminazione.Enabled)
                    this.timretroilluminazione.Interval = 5000;
                else
                    this.StartTimerRetroIlluminazione();
            }
            catch { }
        }

        private void StartTimerRetroIlluminazione()
        {
            try
            {

                this.timretroilluminazione = new System.Timers.Timer(5000);
                this.timretroilluminazione.Elapsed += new ElapsedEventHandler(TickTimerRetroIlluminazione);
                this.timretroilluminazione.Start();
                this.retroilluminazione = true;
            }
            catch { }

        }

        private void StopTimerRetroIlluminazione()
        {
            try
            {
                if (this.timretroilluminazione != null)
                {
                    if (this.timretroilluminazione.Enabled)
                        this.timretroilluminazione.Stop();
                    this.timretroilluminazione.Dispose();
                    this.timretroilluminazione = null;
                }
            }
            catch { }
            finally
            {
                // In finally, so the flag clears even if disposing the timer throws.
                this.retroilluminazione = false;
            }
        }

        /// <summary>
        /// Starting from the resting mstate of 1, the first 5 s tick makes it 2 and posts
        /// stopretroilluminazione, which resets it to 1.
        /// </summary>
        private void TickTimerRetroIlluminazione(object sender, ElapsedEventArgs e)
        {
            
            try
            {
                this.mstate++;
                if (this.mstate >= 2)
                   this.RunOnUiThread(stopretroilluminazione);
            }
            catch { }
        }

        /// <summary>
        /// Turns the backlight off: disposes its timer, shows the unlit image, clears the status
        /// text and starts the disable-controls countdown. sendtemp and GetStatus also call it
        /// directly.
        /// </summary>
        private void stopretroilluminazione()
        {
            try
            {
                this.StopTimerRetroIlluminazione();
                this.imgtermostato.SetImageResource(this.ImmTermostato[1]);
                if (this.lblinfostatus != null)
                    this.lblinfostatus.Text = "";
                this.mstate = 1;
                this.StartTimerForDisableControls();
            }
            catch { }
        }

       


        private void StartTimerAnimationAntenna()
        {
            try
            {
                // Startup animation step of 400 ms.
                this.timAnimationAntenna = new System.Timers.Timer(400);
                this.timAnimationAntenna.Elapsed += new ElapsedEventHandler(tickonAnimAntenna);
                this.timAnimationAntenna.Start();
            }
            catch { }
        }

        private void StopTimerAnimationAntenna()
        {
            try
            {
                if (this.timAnimationAntenna != null)
                {
                    if (this.timAnimationAntenna.Enabled)
                        this.timAnimationAntenna.Stop();
                    this.timAnimationAntenna.Dispose();
                    this.timAnimationAntenna = null;
                }
            }
            catch (Exception)
            {
            }
        }

        private void tickonAnimAntenna(object sender, ElapsedEventArgs e)
        {
            try
            {
                this.RunOnUiThread(AnimationAntenna);
            }
            catch { }
        }

        /// <summary>
        /// Frames: counts 1, 2 and 3 show antenna1 to antenna3, and count 4 stops the timer and
        /// shows antenna_rimossa. Count 0 changes nothing, so the sequence takes five ticks, about
        /// 2 s. The next impostadisplay then redraws the antenna from gsmfield.
        /// </summary>
        private void AnimationAntenna()
        {
            try
            {
                if (this.curAnimAntenna > 3)
                {
                    this.timAnimationAntenna.Stop();
                    this.timAnimationAntenna.Dispose();
                    this.imgantenna.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.antenna_rimossa));
                    this.curAnimAntenna = 0;
                }
                else
                {
                    if (this.curAnimAntenna == 1)
                        this.imgantenna.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.antenna1));
                    if (this.curAnimAntenna == 2)
                        this.imgantenna.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.antenna2));
                    if (this.curAnimAntenna == 3)
                        this.imgantenna.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.antenna3));
                    this.curAnimAntenna++;
                }
            }
            catch { }

        }

        /// <summary>
        /// Full redraw. Clamping comes first so the setpoint digits and flame use a value within
        /// limits. Each step reads shared fields only.
        /// </summary>
        private void impostadisplay()
        {
            
            try
            {
                this.NormalizzaTemperatura();
                this.GestisceTemperaturaImpostata();
                this.GestisceTemperaturaRicevuta();
                this.GestisciGiornoNotte();
                this.GestisciEstateInverno();
                this.GestisceGraficaGSM();
                this.GestisceGraficaFiammella();
            }
            catch (Exception) { }

        }

        /// <summary>
        /// Clamps curtemp to the limits of the current season and day/night combination; for
        /// example, winter night 27 becomes 25. Only curtemp changes, not the stored setpoint.
        /// Returns false only if an exception was caught.
        /// </summary>
        private bool NormalizzaTemperatura()
        {
            try
            {
                if (this.estateinverno)
                {
                    if (this.giornonotte)
                    {
                        if (curtemp > this.maxtempestategiorno)
                            curtemp = this.maxtempestategiorno;
                        if (curtemp < this.mintempestategiorno)
                            curtemp = this.mintempestategiorno;
                    }
                    else
                    {
                        if (curtemp > this.maxtempestatenotte)
                            curtemp = this.maxtempestatenotte;
                        if (curtemp < this.mintempestatenotte)
                            curtemp = this.mintempestatenotte;
                    }
                }
                else
                {
                    if (this.giornonotte)
                    {
                        if (curtemp > this.maxtempinvernogiorno)
                            curtemp = this.maxtempinvernogiorno;
                        if (curtemp < this.mintempinvernogiorno)
                            curtemp = this.mintempinvernogiorno;
                    }
                    else
                    {
                        if (curtemp > this.maxtempinvernonotte)
                            curtemp = this.maxtempinvernonotte;
                        if (curtemp < this.mintempinvernonotte)
                            curtemp = this.mintempinvernonotte;
                    }
                }
                return true; 
            }
            catch 
            {
                return false; 
            }
        }


        private void GestisceGraficaFiammella()
        {
            // A device-reported relay state of 0 or 1 decides the flame directly.
            if (this.currentrele == 0)
            {
                this.imgfiamma.Visibility = ViewStates.Invisible;
            }
            else if (this.currentrele == 1)
            {
                this.imgfiamma.Visibility = ViewStates.Visible;
            }
            else
            {
                try
                {
                    // In summer the flame shows when the setpoint is at or below measured - 0.5
                    // and hides at or above measured + 0.5. With 26.0 measured, 25.5 shows it,
                    // 26.5 hides it, and 26.0 leaves it as it was.
                    if (this.estateinverno)
                    {
                        flameon = this.tempreceived - this.rangeEstate;
                        flameoff = this.tempreceived + this.rangeEstate;
                        if (this.curtemp <= flameon)
                        {
                            this.imgfiamma.Visibility = ViewStates.Visible;
                        }
                        if (this.curtemp >= flameoff)
                        {
                            this.imgfiamma.Visibility = ViewStates.Invisible;
                        }
                    }
                    else
                    {
                        // In winter the band is reversed: it shows at or above measured + 0.2 and
                        // hides at or below measured - 0.2. With 19.0 measured, 19.2 shows it,
                        // 18.8 hides it, and 19.0 leaves it unchanged.
                        flameon = this.tempreceived + this.rangeInverno;
                        flameoff = this.tempreceived - this.rangeInverno;
                        if (this.curtemp >= flameon)
                        {
                            this.imgfiamma.Visibility = ViewStates.Visible;
                        }
                        if (this.curtemp <= flameoff)
                        {
                            this.imgfiamma.Visibility = ViewStates.Invisible;
                        }
                    }
                }
                catch
                {

                }
            }
        }


        private void GestisceGraficaGSM()
        {
            try
            {
                // Thresholds: 25 and above is antenna3, 18 to 24 antenna2, 8 to 17 antenna1, 0 to
                // 7 antenna0, and negative values antenna_rimossa.
                if (this.gsmfield >= 25)
                    this.imgantenna.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.antenna3));
                else
                    if (this.gsmfield >= 18)
                        this.imgantenna.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.antenna2));
                    else
                        if (this.gsmfield >= 8)
                            this.imgantenna.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.antenna1));
                        else
                            if (this.gsmfield >= 0)
                                this.imgantenna.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.antenna0));
                            else
                                this.imgantenna.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.antenna_rimossa));
                this.lblGSM.Text = this.gsmfield.ToString();
            }
            catch { }


        }

        /// <summary>
        /// Draws curtemp on D4-D6 as tens, units and tenths. It right-aligns a four-character
        /// window so the index positions are the same for one- and two-digit values.
        /// </summary>
        private void GestisceTemperaturaImpostata()
        {
            try
            {
                // The leading space keeps a four-character window for single-digit values. A value
                // with no separator, such as 20, gets ",0" appended, giving " 20,0". Both
                // separators are checked because ToString follows the current culture.
                string stemp = " " + System.Math.Round(this.curtemp, 1).ToString();
                if (!stemp.Contains(".") && !stemp.Contains(","))
                {
                    stemp += ",0";
                }
                int lunghezza = stemp.Length - 4;
                // Takes the last four characters: " 21.5" gives "21.5" and digits 2, 1, 5; " 8.4"
                // gives " 8.4". Index 2 is the separator and is skipped.
                string scurtemp = stemp.Substring(lunghezza, 4);
                char[] cifre = scurtemp.ToCharArray();
                // The space is turned into 0 only so the parse below succeeds. The string scurtemp
                // keeps the space, so D4 is hidden for single-digit values.
                if (cifre[0] == ' ')
                {
                    cifre[0] = '0';
                }
                int d0 = Convert.ToInt16(cifre[0].ToString());
                int d1 = Convert.ToInt16(cifre[1].ToString());
                int d2 = Convert.ToInt16(cifre[3].ToString());


                if (this.OnOff)
                {
                    if (scurtemp[0] == ' ')
                    {
                        this.D4.Visibility = ViewStates.Invisible;
                    }
                    else
                    {
                        this.D4.Visibility = ViewStates.Visible;
                        this.D4.SetImageResource(this.Numbers[d0]);
                    }
                    this.D5.SetImageResource(this.Numbers[d1]);
                    this.D6.SetImageResource(this.Numbers[d2]);
                }

            }

            catch { }
        }

        /// <summary>
        /// Draws tempreceived on D1-D3 from the start of a zero-padded string. For example, 21.5
        /// gives 2, 1, 5, and 8 becomes "8,0" then "08,0", giving 0, 8, 0. Unlike the setpoint, the
        /// leading zero is drawn.
        /// </summary>
        private void GestisceTemperaturaRicevuta()
        {
            try
            {
                string stemp = this.tempreceived.ToString();
                
                if (!stemp.Contains(".") && !stemp.Contains(","))
                {
                    stemp += ",0";
                }
                if (stemp.Length < 4)
                {
                   
                } 
                if (this.tempreceived < 10)
                {
                    stemp = "0" + stemp;
                    if (stemp.Length < 4)
                        stemp = "0" + stemp;
                }
                string scurtemp = stemp.Substring(0, 4);
                char[] cifre = scurtemp.ToCharArray();
                
                int d0 = Convert.ToInt16(cifre[0].ToString());
                int d1 = Convert.ToInt16(cifre[1].ToString());
                int d2 = Convert.ToInt16(cifre[3].ToString());

                
                this.D1.SetImageResource(this.Numbers[d0]);
                this.D2.SetImageResource(this.Numbers[d1]);
                this.D3.SetImageResource(this.Numbers[d2]);
                
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The button background shows the day/night flag.
        /// </summary>
        private void GestisciGiornoNotte()
        {
            try
            {
                if (this.giornonotte)
                    this.btngiornonotte.SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Drawable.romb_gio));
                else
                    this.btngiornonotte.SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Drawable.unt));
            }
            catch { }
        }

        /// <summary>
        /// The button background shows the season flag.
        /// </summary>
        private void GestisciEstateInverno()
        {
            try
            {
                if (this.estateinverno)
                    this.btnEstInv.SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Drawable.est));
                else
                    this.btnEstInv.SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Drawable.ivr));
            }
            catch { }
        }

        /// <summary>
        /// Adds one step to the setpoint for the active combination while the device is on. If it
        /// is already at or above the maximum, it pins to the maximum instead.
        /// </summary>
        private void IncrementTemp()
        {
            try
            {
                if (this.OnOff)
                {
                    // Marks the active slot as edited so sendtemp includes it.
                    this.testchanged();
                    if (this.estateinverno)
                    {
                        if (giornonotte)
                        {
                            // The test is against the maximum before stepping, so a step can
                            // overshoot; winter night 24.9 becomes 25.1. The impostadisplay call
                            // below then clamps curtemp back to 25.
                            if (curtemp < this.maxtempestategiorno)
                                curtemp = curtemp + this.rangeEstate;
                            else
                                curtemp = this.maxtempestategiorno;
                        }
                        else
                        {
                            if (curtemp < this.maxtempestatenotte)
                                curtemp = curtemp + this.rangeEstate;
                            else
                                curtemp = this.maxtempestatenotte;
                        }
                    }
                    else
                    {
                        if (giornonotte)
                        {
                            if (curtemp < this.maxtempinvernogiorno)
                                curtemp = curtemp + this.rangeInverno;
                            else
                                curtemp = this.maxtempinvernogiorno;
                        }
                        else
                        {
                            if (curtemp < this.maxtempinvernonotte)
                                curtemp = curtemp + this.rangeInverno;
                            else
                                curtemp = this.maxtempinvernonotte;
                        }
                    }
                    // A local edit makes the device's relay state stale, so -1 switches the flame
                    // to the estimated mode. SetCurTemp then stores the new value before the
                    // redraw.
                    this.currentrele = -1;
                    this.SetCurTemp();
                    this.impostadisplay();
                }
                
            }
            catch
            {
            }
        }

        /// <summary>
        /// Mirror of IncrementTemp, subtracting one step and pinning to the minimum. For example,
        /// summer day 20.0 becomes 19.5.
        /// </summary>
        private void DecrementTemp()
        {
            try
            {
                if (this.OnOff)
                {
                    this.testchanged();
                    if (this.estateinverno)
                    {
                        if (giornonotte)
                        {
                            if (curtemp > this.mintempestategiorno)
                                curtemp = curtemp - this.rangeEstate;
                            else
                                curtemp = this.mintempestategiorno;
                        }
                        else
                        {
                            if (curtemp > this.mintempestatenotte)
                                curtemp = curtemp - this.rangeEstate;
                            else
                                curtemp = this.mintempestatenotte;
                        }
                    }
                    else
                    {
                        if (giornonotte)
                        {
                            if (curtemp > this.mintempinvernogiorno)
                                curtemp = curtemp - this.rangeInverno;
                            else
                                curtemp = this.mintempinvernogiorno;
                        }
                        else
                        {
                            if (curtemp > this.mintempinvernonotte)
                                curtemp = curtemp - this.rangeInverno;
                            else
                                curtemp = this.mintempinvernonotte;
                        }
                    }
                    this.currentrele = -1;
                    this.SetCurTemp();
                    this.impostadisplay();
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Sets the edit flag for the setpoint slot selected by the current season and day/night
        /// flags, then marks the screen as changed.
        /// </summary>
        private void testchanged()
        {
            try
            {
                if (this.estateinverno)
                {
                    if (giornonotte)
                        this.variatagiornoestate = true;
                    else
                        this.variatanotteestate= true;
                }
                else
                {
                    if (giornonotte)
                        this.variatagiornoinverno = true;
                    else
                        this.variatanotteinverno = true;
                }
                this.VariatiParametri();
            }
            catch { }
        }

        public void startimDevStatus()
        {
            try
            {
                // Runs one poll at once. This is called on the UI thread, where RunOnUiThread
                // executes immediately, and then the 10 s timer repeats it.
                this.tickondevicestatus(null, null);
                this.timDevStatus = new System.Timers.Timer(10000);
                this.timDevStatus.Elapsed += new ElapsedEventHandler(tickondevicestatus);
                this.timDevStatus.Start();
            }
            catch
            {
            }
        }

        public void stoptimDevStatus()
        {
            try
            {
                if (this.timDevStatus != null)
                {
                    if (this.timDevStatus.Enabled)
                        this.timDevStatus.Stop();
                    this.timDevStatus.Dispose();
                    this.timDevStatus = null;
                }
            }
            catch { }
        }

        /// <summary>
        /// Runs on a timer thread and only marshals the poll to the UI thread.
        /// </summary>
        private void tickondevicestatus(object sender, ElapsedEventArgs e)
        {
            this.RunOnUiThread(this.StartInfoStatus);
        }

        /// <summary>
        /// Reads the newest SMS from the device and passes its body to Parameters.DeviceStatus,
        /// then schedules SetInfoStatus. sendtemp and GetStatus also call it right after sending so
        /// the wait state shows at once.
        /// </summary>
        private void StartInfoStatus()
        {
            try
            {
                if (!this.ontestnewSMS)
                {
                    this.ontestnewSMS = true;
                    try
                    {
                        // Polling is skipped in the brief window where a backlight tick has raised
                        // mstate above 1.
                        if (this.mstate==1)
                        {
                            string strdata = this.smssondage();
                            Parameters.DeviceStatus.Setstrdata(strdata);
                            this.RunOnUiThread(this.SetInfoStatus);
                        }
                    }
                    catch { }
                    finally
                    {
                        this.ontestnewSMS = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        

        /// <summary>
        /// Decodes the latest stored data for the device number and updates the status text,
        /// message icon and fields. The finally block always redraws the display.
        /// </summary>
        private void SetInfoStatus()
        {
            if (this.lblinfostatus != null)
                this.lblinfostatus.Text = "";
            string mess = "";
            string data = "";
            try
            {
                // While the backlight is on or edits are unsent, received data is not applied, so
                // it cannot overwrite what the user is editing.
                if (!this.retroilluminazione && !this.isChanged)
                {
                    // The data decoded here comes from Parameters.ListaChiamate keyed by the
                    // device number. If there is no entry, SetValueFromString receives an empty
                    // string.
                    if (Parameters.ListaChiamate.ContainsKey(Parameters.selecteddevice.devicenumber))
                        data = Parameters.ListaChiamate[Parameters.selecteddevice.devicenumber];
                    // A new SMS ends the wait state and brings back the normal send and request
                    // buttons.
                    if (this.isnewSMS)
                        setbuttonsnormalstate();
                    int esito = 0;
                    string strdata = Parameters.selecteddevice.SetValueFromString(data, 1, out esito);
                    if (Parameters.selecteddevice.WaitNewData)
                    {
                        this.imgMsg.Visibility = ViewStates.Visible;
                        mess = this.Resources.GetString(Resource.String.attesarisposta);
                        this.imgMsg.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.msg_att));
                        if (this.lblinfostatus != null)
                            this.lblinfostatus.Text = mess;
                    }
                        // Invalid data is toasted only when the SMS is new, so one bad message is
                        // reported once per arrival. The return still passes through finally and
                        // redraws.
                        if (strdata == "KO")
                        {
                            if (this.isnewSMS)
                                this.InvalidDataReceived();
                            return;
                        }

                    if (strdata == "OK")
                    {
                        mess = this.Resources.GetString(Resource.String.ultimomessaggiotrasferimento) + Environment.NewLine + Parameters.selecteddevice.DataUltimiDati.ToShortDateString() + " " + Parameters.selecteddevice.DataUltimiDati.ToShortTimeString() + Environment.NewLine + this.Resources.GetString(Resource.String.temperaturaRilevata) + ": " + Math.Round(Parameters.selecteddevice.deviceTTemperaturaRilevata, 1).ToString() + "\n\r";

                        // After a good decode, all fields are reloaded from the device record.
                        // tempreceived then takes the decoded decimal value, and curtemp is
                        // reselected.
                        this.GetInfoForSelectedDevice();

                        this.tempreceived = Parameters.selecteddevice.deviceTTemperaturaRilevata;
                        this.ReadCurTemp();

                        // esito 0 hides the message icon, 3 shows the envelope, and any other
                        // value shows the waiting icon and message.
                        if (esito == 0)
                            this.imgMsg.Visibility = ViewStates.Invisible;
                        else
                        {
                            this.imgMsg.Visibility = ViewStates.Visible;
                            if (esito==3)
                                this.imgMsg.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.envelope));
                            else
                            {
                                mess = this.Resources.GetString(Resource.String.attesarisposta);
                                this.imgMsg.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.msg_att));
                            }
                        }
                    }
                    else
                        mess = this.Resources.GetString(Resource.String.ultimomessaggiotrasferimento) + Environment.NewLine + strdata;

                    if (this.lblinfostatus != null)
                        this.lblinfostatus.Text = mess;
                }
            }
            catch (Exception) { this.InvalidDataReceived(); }
            finally { this.impostadisplay(); }
        }

        /// <summary>
        /// Shows the cannot-decode message as a long toast.
        /// </summary>
        private void InvalidDataReceived()
        {
            try
            {
                string mess = this.Resources.GetString(Resource.String.lnkdatinondecodificabili);
                Toast.MakeText(this, mess, ToastLength.Long).Show();
            }
            catch { }
        }

        /// <summary>
        /// Asks for confirmation. Only Yes reaches sendtemp.
        /// </summary>
        private void confirmsendtemp()
        {
            string msg = this.Resources.GetString(Resource.String.sendmessageconfirm);
            string si = this.Resources.GetString(Resource.String.risposta_si);
            string no = this.Resources.GetString(Resource.String.risposta_no);
            Android.App.AlertDialog.Builder adb = new AlertDialog.Builder(this);
            adb.SetPositiveButton(si, sendtemp);
            adb.SetNegativeButton(no, clickcancel);
            adb.SetMessage(msg);
            adb.Show();
        }

        protected void clickcancel(object obj, DialogClickEventArgs ev)
        {
        }

        /// <summary>
        /// Builds and sends the settings message, then switches to the wait state and polls.
        /// </summary>
        private void sendtemp(object obj, DialogClickEventArgs ev)
        {
            try
            {
                if (!this.requestSMS)
                {
                    // Animation and backlight are stopped first. Stopping the backlight also
                    // starts the disable-controls countdown.
                    this.StopTimerAnimationAntenna();
                    if (this.timretroilluminazione != null)
                    {
                        this.stopretroilluminazione();
                    }
                    // Setpoints not edited since the screen opened go out as "000"; edited ones
                    // use the three-digit form from ReturnStringFromTempValue.
                    string tnotteestate = "000";
                    if (this.variatanotteestate)
                        tnotteestate = ReturnStringFromTempValue(this.tempnotteestate);
                    string tgiornoestate = "000";
                    if (this.variatagiornoestate)
                        tgiornoestate = ReturnStringFromTempValue(this.tempgiornoestate);
                    
                    string tgiornoinverno = "000";
                    if (this.variatagiornoinverno)
                        tgiornoinverno = ReturnStringFromTempValue(this.tempgiornoinverno);
                    string tnotteinverno = "000";
                    if (this.variatanotteinverno)
                        tnotteinverno = ReturnStringFromTempValue(this.tempnotteinverno);
                    
                    string onoff = "";
                    if (this.OnOff)
                    {
                        onoff = "1";
                    }
                    else
                    {
                        onoff = "0";
                    }
                    string statoestateinverno = "0";
                    if (this.estateinverno)
                    {
                        statoestateinverno = "1";
                    }
                    string statogiornonotte = "0";
                    if (this.giornonotte)
                    {
                        statogiornonotte = "1";
                    }
                    string PhoneType = Parameters.phonetype;
                    // Numbers shorter than 15 characters are padded with X, and longer ones are
                    // cut to 15.
                    string NumberForResponse = (Parameters.servernumber + "XXXXXXXXXXXXXXXXXXXXX").Substring(0, 15); //il numero del server dev'esre di 15 caratetri
                    // Guid.ToString gives a 36-character string. sendmessage stores it as the id
                    // of the last request.
                    string idrichiesta = System.Guid.NewGuid().ToString();
                    string serverID = Parameters.serverID;
                    // Layout: "0", four setpoints in the order summer night, winter night, summer
                    // day, winter day, then power, season and day/night digits, phone type, the
                    // 15-character number, the request id and the server ID. With only winter day
                    // edited to 20.2 and the device on, in winter, by day, it starts
                    // "0000000000202101".
                    string msg = "0" + tnotteestate + tnotteinverno + tgiornoestate + tgiornoinverno + onoff + statoestateinverno + statogiornonotte + PhoneType + NumberForResponse + idrichiesta + serverID;
                    
                    // requestSMS is set only around the send, so it blocks nested sends, not a
                    // later tap.
                    this.requestSMS = true;
                    this.sendmessage(Parameters.selecteddevice.devicenumber, msg, idrichiesta);
                    this.requestSMS = false;
                    // The wait button takes the place of send until a new SMS restores the normal
                    // state.
                    this.btnsend.Visibility = ViewStates.Invisible;
                    this.btnsendWait.Visibility = ViewStates.Visible;
                    this.StartInfoStatus();
                }
            }
            catch
            {
                this.requestSMS = false;
            }
        }

        /// <summary>
        /// Asks for confirmation before sending a status request. Yes goes to clickok.
        /// </summary>
        private void confirmrequest()
        {
            string msg = this.Resources.GetString(Resource.String.requestmessageconfirm);
            string si = this.Resources.GetString(Resource.String.risposta_si);
            string no = this.Resources.GetString(Resource.String.risposta_no);
            Android.App.AlertDialog.Builder adb = new AlertDialog.Builder(this);
            adb.SetPositiveButton(si, clickok);
            adb.SetNegativeButton(no, clickcancel);
            adb.SetMessage(msg);
            adb.Show();
        }

        /// <summary>
        /// Always sends a new request.
        /// </summary>
        protected void clickok(object obj, DialogClickEventArgs ev)
        {
            this.GetStatus(true);
        }

        //chiama stati device
        private void GetStatus(bool sendnewrequest)
        {
            try
            {
                if (!this.requestSMS)
                {
                    // A status request is "1" followed by phone type, the 15-character number, the
                    // request id and the server ID, with no setpoints.
                    string tipomsg = "1";
                    string PhoneType = Parameters.phonetype;
                    string NumberForResponse = (Parameters.servernumber + "XXXXXXXXXXXXXXXXXXXXXX").Substring(0, 15); //il numero del server dev'esre di 15 caratetri
                    string idrichiesta = System.Guid.NewGuid().ToString();
                    string serverID = Parameters.serverID;
                    string msg = tipomsg + PhoneType + NumberForResponse + idrichiesta + serverID;
                    this.StopTimerAnimationAntenna();
                    if (this.timretroilluminazione != null)
                    {
                        this.stopretroilluminazione();
                    }
                    // With false, only the wait state is shown and a poll is run; nothing is sent.
                    if (sendnewrequest)
                    {
                        this.requestSMS = true;
                        this.sendmessage(Parameters.selecteddevice.devicenumber, msg, idrichiesta);
                        this.requestSMS = false;
                    }
                    this.btnacq.Visibility = ViewStates.Invisible;
                    this.btnacqWait.Visibility = ViewStates.Visible;
                    this.StartInfoStatus();
                }
            }
            catch (Exception)
            {
                this.requestSMS = false;
            }
        }


        /// <summary>
        /// Same mapping as ReadCurTemp: giornonotte picks day or night, estateinverno picks summer
        /// or winter.
        /// </summary>
        private void setcurtemp()
        {
            try
            {
                if (giornonotte)
                {
                    if (estateinverno)
                    {
                        curtemp = tempgiornoestate;
                    }
                    else
                    {
                        curtemp = tempgiornoinverno;
                    }
                }
                else
                {
                    if (estateinverno)
                    {
                        curtemp = tempnotteestate;
                    }
                    else
                    {
                        curtemp = tempnotteinverno;
                    }
                }
            }
            catch { }

        }
        private static bool testlongtouch = false;
        /// <summary>
        /// Arms the season switch and shows the first highlight box, unless another handler is
        /// running. It always returns true.
        /// </summary>
        private bool longpressondevice()
        {
            
            try
            {
                if (!this.waitoperation)
                {
                    this.cansetestateinverno = true;
                    this.imgriquadro1.Visibility = ViewStates.Visible;
                    this.waitoperation = false;
                }
                return true;
            }
            catch 
            { }
            return true;
        }

        /// <summary>
        /// Toggles power and marks the screen as changed. The new state is only sent with the next
        /// confirmed send.
        /// </summary>
        private bool longpressOnButton()
        {
            try
            {
                if (!this.waitoperation)
                {
                    this.waitoperation = true;
                    this.DeviceOnOff();
                    this.VariatiParametri();
                    this.waitoperation = false;
                }
            }
            catch { }
            return true;
        }

        /// <summary>
        /// Sends msg as a text to number and records the request. It returns false only after
        /// showing the exception message as a toast; the callers ignore the result.
        /// </summary>
        private bool sendmessage(string number, string msg, string idrichiesta)
        {
            try
            {


                PendingIntent sentPI = PendingIntent.GetBroadcast(this, 0, new Intent(SENT), 0);
                PendingIntent deliveredPI = PendingIntent.GetBroadcast(this, 0, new Intent(DELIVERED), 0);

                // Registers a new receiver instance for each action on every call.
                this.RegisterReceiver(new myreceiver(), new IntentFilter(SENT));
                this.RegisterReceiver(new myreceiver(), new IntentFilter(DELIVERED));


                if (msg != "")
                {
                    // On success, the pending-change flag is cleared and WaitNewData is raised, so
                    // SetInfoStatus shows the waiting message until a reply is decoded.
                    SmsManager.Default.SendTextMessage(number, null, msg, null, null);
                    string infomsg = this.Resources.GetString(Resource.String.messaggiotrasferimentoinviato);
                    Toast.MakeText(this.Application, infomsg, ToastLength.Short).Show();
                    this.isChanged = false;
                    Parameters.selecteddevice.WaitNewData = true;
                }
                else
                {
                    string infomsg = this.Resources.GetString(Resource.String.messaggiotrasferimentovuoto);
                    Toast.MakeText(this.Application, infomsg, ToastLength.Short).Show();
                }
                // The request time and id are stored even when msg is empty.
                Parameters.selecteddevice.DataUltimaRichiesta = DateTime.Now;
                Parameters.selecteddevice.GuidUltimaRichiesta = idrichiesta;
                return true;

            }
            catch (Exception e)
            {
                string error = e.Message;
                Toast.MakeText(this, error, ToastLength.Short).Show();
                return false;
            }
        }

        /// <summary>
        /// Reads the body of the newest inbox SMS whose address contains the device number, and
        /// sets isnewSMS by comparing it with the previous body.
        /// </summary>
        private string smssondage()
        {
            try
            {
                string previousbody = this.lastSMSbody;
                string filtro = "address like ?";
                string[] filtroargs = new string[] { "%" + Parameters.selecteddevice.devicenumber + "%" };
                // The LIKE pattern wraps the number in % so stored addresses with extra prefixes
                // still match. Rows come newest first.
                ICursor cursor = this.ContentResolver.Query(Android.Net.Uri.Parse("content://sms/inbox"), null, filtro, filtroargs, "date desc");
                do
                {
                    try
                    {
                        // Column 4 is read as milliseconds since the Unix epoch. For example, 1000
                        // ms becomes 10,000,000 ticks, one second after the epoch.
                        long ticks = cursor.GetLong(4) * TimeSpan.TicksPerMillisecond;
                        DateTime datasms = new DateTime(1970, 1, 1);
                        datasms = datasms.Add(new TimeSpan(ticks));
                        this.hasSMS = true;
                        this.lastSMSDate = datasms;
                        this.lastSMSbody = cursor.GetString(cursor.GetColumnIndex("Body"));
                        // Stops at the first row that reads without error, which is the newest.
                        break;
                    }
                    catch { }
                } while (cursor.MoveToNext());
                cursor.Close();
                // isnewSMS is true only when the body differs from the previous poll's body.
                if (previousbody == this.lastSMSbody)
                    this.isnewSMS = false;
                else
                    this.isnewSMS = true;
                return this.lastSMSbody;
            }
            catch
            {
                // On failure the result is empty, and lastSMSbody and isnewSMS keep their previous
                // values.
                return "";
            }
        }

        /// <summary>
        /// Kept between polls so smssondage can tell whether the newest SMS changed.
        /// </summary>
        private string lastSMSbody = "";
        private DateTime lastSMSDate = new DateTime(1900, 1, 1);
        private string lastSMSObject = "";
        private bool hasSMS = false;
        private bool isnewSMS = false;

        

        /// <summary>
        /// Action names for the sent and delivered broadcasts that sendmessage registers receivers
        /// for.
        /// </summary>
        private string SENT = "SMS_SENT";
        private string DELIVERED = "SMS_DELIVERED";

    }
}
