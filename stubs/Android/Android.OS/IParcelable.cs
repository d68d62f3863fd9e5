// Stand-in for Android.OS.IParcelable: what an intent extra or a bundle may carry besides plain values.
namespace Android.OS
{
    public interface IParcelable
    {
    }
}
