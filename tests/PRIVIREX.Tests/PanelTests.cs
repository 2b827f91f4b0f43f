using Android.App;
using Android.Views;
using Xunit;

namespace PRIVIREX.Tests
{
    public class PanelTests : PhoneTest
    {
        const string Guid = "6f1c2a34-1111-2222-3333-444455556666";
        const string Server = "000000000000000000000000000000000000";
        // Measured 21.5; set 14.0, 18.0, 22.0, 20.0; relay on, switched on, winter, day; GSM 22;
        // read after the request.
        static readonly string Reply = "01+215140180220200" + "1101" + "22" + "123456789012345"
            + System.DateTime.Now.AddHours(1).ToString("yyyyMMddHHmmss") + Guid + Server;

        void OpenPanel()
        {
            Start();
            Do("click btnconfigura");
            Add("Casa", "3331234567");
            Do("item lstitems 0", "click btnnext");
        }

        static void SwitchOn() => Do("longclick btnOn", "wait 1.8");

        static string Measured() => Digits("D1", "D2", "D3");
        static string Set() => Digits("D4", "D5", "D6");
        static ViewStates Visibility(string id) => View<View>(id).Visibility;

        [Fact]
        public void PanelShowsTheThermostatAndALongClickSwitchesItOnAndOff()
        {
            OpenPanel();
            Assert.Equal("PRIVIREX+ Casa(3331234567)", Host.Top.Title);
            Assert.Equal("200", Measured());
            Assert.Equal("0oo", Set());

            SwitchOn();
            Assert.Equal("200", Set());
            Assert.Equal(ViewStates.Visible, Visibility("btnincrement"));

            Do("longclick btnOn");
            Assert.Equal("0oo", Set());
            Assert.Equal(ViewStates.Invisible, Visibility("btnincrement"));
        }

        [Fact]
        public void WinterStepsAreOf0Point2AndStopAtTheSeasonLimit()
        {
            OpenPanel();
            SwitchOn();
            Do("click btnincrement", "click btnincrement");
            Assert.Equal("204", Set());
            Do("click btndecrement");
            Assert.Equal("202", Set());

            for (int i = 0; i < 30; i++)
                Do("click btnincrement");
            Assert.Equal("250", Set());
        }

        [Fact]
        public void DayNightAndSummerWinterSwapTheSetTemperature()
        {
            OpenPanel();
            SwitchOn();
            Do("click btnincrement", "click btngiornonotte");
            Assert.Equal("200", Set());

            Do("click btnEstInv");
            Assert.Equal("ivr", View<View>("btnEstInv").Background.Name);

            Do("longclick imgtermostato", "click btnEstInv", "click btngiornonotte");
            Assert.Equal("est", View<View>("btnEstInv").Background.Name);
            Assert.Equal("140", Set());
            Do("click btnincrement");
            Assert.Equal("145", Set());

            Do("click btngiornonotte", "longclick imgtermostato", "click btnEstInv", "click btngiornonotte");
            Assert.Equal("202", Set());
        }

        [Fact]
        public void LeavingThePanelSavesItsValues()
        {
            OpenPanel();
            SwitchOn();
            Do("click btnincrement", "back");
            Assert.Equal("202", Parameters.ListaTermostati["Casa"].devicestrNotteInverno);

            Do("click btnnext");

            Assert.Equal("202", Set());
        }

        [Fact]
        public void SendAsksThenSendsTheSettingsAndWaits()
        {
            OpenPanel();
            SwitchOn();
            Do("click btnincrement", "click btnsend", "no");
            Assert.Empty(Host.Sent);

            Do("click btnsend");
            Assert.Equal("Inviare le impostazioni al termostato?", Host.Dialog.Message);
            Do("yes");

            var sms = Assert.Single(Host.Sent);
            Assert.Equal("3331234567", sms.Number);
            Assert.Matches("^0" + "000202000000" + "100" + "1" + "3000000000XXXXX" + "[0-9a-f-]{36}" + Server + "$", sms.Text);
            Assert.Equal("Messaggio inviato", Host.Toasts[^1]);
            Assert.Equal(ViewStates.Visible, Visibility("btnsendWait"));
            Assert.Equal(ViewStates.Invisible, Visibility("btnsend"));
        }

        [Fact]
        public void RequestAsksThenSendsTheStatusRequestAndWaits()
        {
            OpenPanel();
            Do("click btnacq");
            Assert.Equal("Chiedere lo stato al termostato?", Host.Dialog.Message);
            Do("yes");

            var sms = Assert.Single(Host.Sent);
            Assert.Equal("3331234567", sms.Number);
            Assert.Matches("^11" + "3000000000XXXXX" + "[0-9a-f-]{36}" + Server + "$", sms.Text);
            Assert.Equal(ViewStates.Visible, Visibility("btnacqWait"));
            Assert.Equal(ViewStates.Invisible, Visibility("btnacq"));
        }

        [Fact]
        public void AReplyIsReadWithinTenSecondsAndEndsTheWait()
        {
            OpenPanel();
            Do("click btnacq", "yes", "sms 3331234567 " + Reply, "wait 11");

            Assert.Equal("215", Measured());
            Assert.Contains("Temperatura rilevata: 21.5", Text("lblinfostatus"));
            Assert.Equal(ViewStates.Visible, Visibility("btnacq"));
            Assert.Equal(ViewStates.Invisible, Visibility("btnacqWait"));
            lock (Host.Lock)
                Assert.Equal(0, Host.OpenCursors);
        }

        [Fact]
        public void AMalformedReplyToastsAndAnErrorReplyIsShownAsItIs()
        {
            Start();
            Do("click btnconfigura");
            Add("Casa", "3331234567");
            Do("sms 3331234567 01+215140", "item lstitems 0", "click btnnext");
            Assert.Equal("Dati ricevuti non decodificabili", Host.Toasts[^1]);
            Assert.Equal("200", Measured());

            Do("back", "sms 3331234567 TERMOSTATO: credito esaurito", "click btnnext");

            Assert.EndsWith("TERMOSTATO: credito esaurito", Text("lblinfostatus"));
        }

        [Fact]
        public void TheValuesOfAReplyComeBackAtTheNextStart()
        {
            Start();
            Do("click btnconfigura");
            Add("Casa", "3331234567");
            Do("sms 3331234567 " + Reply, "item lstitems 0", "click btnnext");
            Assert.Equal("215", Measured());
            Do("back");

            Start();
            Do("click btntemp");

            Assert.Equal("215", Measured());
            Assert.Equal("200", Set());

            Parameters.selecteddevice = null;
            Parameters.loadsettings();
            Assert.Equal("215", Parameters.ListaTermostati["Casa"].devicestrTemperaturaRilevata);
        }
    }
}
