using System.IO;
using Android.App;
using Android.Widget;
using Xunit;

namespace PRIVIREX.Tests
{
    public class ListTests : PhoneTest
    {
        void StartList()
        {
            Start();
            Do("click btnconfigura");
        }

        [Fact]
        public void ClickingAnItemSelectsItAndToastsItsName()
        {
            StartList();
            Add("Casa", "3331234567");
            Add("Ufficio", "3337654321");

            Do("item lstitems 1");

            Assert.Equal(new[] { "Casa", "Ufficio" }, Items());
            Assert.Equal("Ufficio", Host.Toasts[^1]);
            Assert.Equal("Ufficio", Parameters.selecteddevice.devicename);
        }

        [Fact]
        public void AddAsksForAPlaceYesStaysNoSavesAndListsIt()
        {
            StartList();
            Do("click btnadd", "type txtNome Casa", "type txtNumero 3331234567", "click btnInserisci");
            Assert.Equal("Vuoi indicare sulla mappa dove si trova il termostato?", Host.Dialog.Message);

            Do("yes");
            Assert.IsType<vselectdevice>(Host.Top);
            Assert.Empty(Parameters.ListaTermostati);

            Do("click btnInserisci", "no");
            Assert.Equal("Termostato salvato", Host.Toasts[^1]);
            Assert.IsType<ListaDevice>(Host.Top);
            Assert.Equal(new[] { "Casa" }, Items());
        }

        [Fact]
        public void AddAndModifyRefuseAnEmptyFieldAPresentNameAndANumberInUse()
        {
            StartList();
            Add("Casa", "3331234567");
            Do("click btnadd", "type txtNumero 3339999999", "click btnInserisci");
            Assert.Null(Host.Dialog);
            Assert.Empty(Host.Toasts[1..]);

            Do("type txtNome Casa", "click btnInserisci");
            Assert.Equal("Nome già presente", Host.Toasts[^1]);

            Do("type txtNome Ufficio", "type txtNumero 3331234567", "click btnInserisci");
            Assert.Equal("Numero già usato da Casa", Host.Toasts[^1]);
            Assert.Null(Host.Dialog);
            Assert.Single(Parameters.ListaTermostati);

            Do("type txtNumero 3337654321", "click btnInserisci", "no", "item lstitems 1", "click btnModify",
                "type txtNumero 3331234567", "click btnLocalita", "back", "click btnInserisci");
            Assert.Equal("Numero già usato da Casa", Host.Toasts[^1]);
            Assert.Null(Host.Dialog);
        }

        [Fact]
        public void ModifyRenamesTheSelectedEntry()
        {
            StartList();
            Add("Casa", "3331234567");
            Do("item lstitems 0", "click btnModify");
            Assert.Equal("Casa", Text("txtNome"));
            Assert.Equal("3331234567", Text("txtNumero"));
            Assert.Equal("Applica", Text("btnInserisci"));

            Do("type txtNome Villa", "click btnInserisci", "no");

            Assert.Equal(new[] { "Villa" }, Items());
        }

        [Fact]
        public void RemoveAsksThenOkRemovesAndCancelKeeps()
        {
            StartList();
            Add("Casa", "3331234567");
            Add("Ufficio", "3337654321");
            Do("item lstitems 0", "click btnremove");
            Assert.Equal("Eliminare il termostato selezionato?", Host.Dialog.Message);

            Do("no");
            Assert.Equal(new[] { "Casa", "Ufficio" }, Items());

            Do("click btnremove", "yes");
            Assert.Equal(new[] { "Ufficio" }, Items());
            Assert.DoesNotContain("Casa", Saved("ConfigElenco.txt"));
        }

        [Fact]
        public void SecondTypeShowsGreenAndIsSaved()
        {
            StartList();
            Do("click btnadd");
            Assert.Equal("ttouch", View<Button>("btnTipo").CompoundDrawables[0].Name);

            Do("click btnTipo", "click btntipo2");

            Assert.IsType<vselectdevice>(Host.Top);
            Assert.Equal("green", View<Button>("btnTipo").CompoundDrawables[0].Name);
            Do("type txtNome Casa", "type txtNumero 3331234567", "click btnInserisci", "no");
            Assert.Equal("CronoTermostato", Parameters.ListaTermostati["Casa"].devicetype);
        }

        [Fact]
        public void SavedThermostatsComeBackAtTheNextStart()
        {
            StartList();
            Do("click btnadd", "type txtNome Casa", "type txtNumero 3331234567", "click btnTipo", "click btntipo2", "click btnInserisci", "no");
            Add("Ufficio", "3337654321");
            Do("item lstitems 1", "click btnnext", "back");

            StartList();

            Assert.Equal(new[] { "Casa", "Ufficio" }, Items());
            Assert.Equal("CronoTermostato", Parameters.ListaTermostati["Casa"].devicetype);
            Assert.Equal("3337654321", Parameters.selecteddevice.devicenumber);
        }

        [Fact]
        public void TheLastOneRemovedStaysRemovedAtTheNextStart()
        {
            StartList();
            Add("Casa", "3331234567");
            Do("item lstitems 0", "click btnremove", "yes");

            StartList();

            Assert.Empty(Items());
        }

        [Fact]
        public void AnOlderListIsReadByNameAndRewrittenInTheNewFiles()
        {
            File.WriteAllText(Path.Combine(files, "listadevice.txt"), "Casa|3331234567!Ufficio|3337654321");

            StartList();

            Assert.Equal(new[] { "Casa", "Ufficio" }, Items());
            Assert.StartsWith("Casa,Ufficio\n3331234567,3337654321", Saved("ConfigElenco.txt").Replace("\r", ""));
        }
    }
}
