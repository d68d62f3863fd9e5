// Stand-in for Android.OS.StrictMode's VM policy (an empty one is set; it detects nothing) and the
// Looper type of the location calls.
namespace Android.OS
{
    public static class StrictMode
    {
        public static VmPolicy CurrentVmPolicy { get; private set; }

        public static void SetVmPolicy(VmPolicy policy) => CurrentVmPolicy = policy;

        public sealed class VmPolicy
        {
            public sealed class Builder
            {
                public VmPolicy Build() => new VmPolicy();
            }
        }
    }

    public sealed class Looper
    {
    }
}
