using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Xunit;

// The app keeps its state in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PRIVIREX.Tests
{
    // A phone with its own empty files folder, used through the Phone's commands.
    public abstract class PhoneTest : IDisposable
    {
        protected readonly string files = Directory.CreateTempSubdirectory("privirex").FullName;

        // A new start of the phone; a splash, if shown, is closed with a touch.
        protected void Start()
        {
            Phone.Boot(files);
            if (Host.Top is Splash)
                Do("click Img");
        }

        protected static void Do(params string[] lines)
        {
            foreach (string line in lines)
                Phone.Execute(line);
        }

        protected static T View<T>(string id) where T : View => Host.Top.FindViewById<T>(Host.Id("Id", id));

        protected static string Text(string id) => View<TextView>(id).Text;

        protected static string[] Items()
        {
            var adapter = View<ListView>("lstitems").Adapter;
            return Enumerable.Range(0, adapter.Count).Select(i => ((TextView)adapter.GetView(i)).Text).ToArray();
        }

        protected static string Image(string id) => View<ImageView>(id).Image?.Name;

        protected static string Digits(params string[] ids) => string.Concat(ids.Select(id => Image(id).Substring(3)));

        protected string Saved(string file) => File.ReadAllText(Path.Combine(files, file));

        // From the list: a thermostat with a name and a number and no place.
        protected static void Add(string name, string number) =>
            Do("click btnadd", "type txtNome " + name, "type txtNumero " + number, "click btnInserisci", "no");

        public void Dispose()
        {
            Host.FinishAll();
            Directory.Delete(files, true);
        }
    }
}
