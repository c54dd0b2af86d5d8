// Stand-in for the marker-only plug-in namespaces src imports: OPS.Obfuscator.Attribute, MBT, UIAnimations.
using System;

namespace OPS.Obfuscator.Attribute
{
    [AttributeUsage(AttributeTargets.All)]
    public class DoNotRename : System.Attribute { }
}

namespace MBT
{
    internal static class Placeholder { }
}

namespace UIAnimations
{
    internal static class Placeholder { }
}
