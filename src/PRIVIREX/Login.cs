/*
 * Declares an activity that adds nothing beyond an empty public constructor.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace PRIVIREX
{
    [Activity(Label = "My Activity")]
	public class Login : Activity
	{
		public Login()
		{
		}
	}
}
