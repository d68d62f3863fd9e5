// Stand-in for AndroidX.AppCompat.App.AppCompatActivity: the base of Forms' FormsAppCompatActivity.
namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Android.App.Activity
    {
    }
}
