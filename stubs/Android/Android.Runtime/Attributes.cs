// Stand-in for Android.Runtime: the binding attributes the head's code and Resource.Designer.cs carry
// ([GeneratedEnum], [Register], [Preserve]) and the JNI handle ownership of binding constructors.
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.ReturnValue | AttributeTargets.Parameter)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public RegisterAttribute(string name, string signature, string connector)
            : this(name)
        {
            Signature = signature;
            Connector = connector;
        }

        public string Name { get; }

        public string Signature { get; set; }

        public string Connector { get; set; }

        public bool DoNotGenerateAcw { get; set; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }

        public bool Conditional { get; set; }
    }

    /// <summary>
    /// Xamarin.Android's JniHandleOwnership also has a DoNotRegister member; this stub has only
    /// these three values.
    /// </summary>
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }
}
