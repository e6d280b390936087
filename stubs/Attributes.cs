// Stand-in for the Ace host's script compiler attributes: plain markers, since no compiler reads them here.
using System;

namespace System
{
    public sealed class ScriptNameAttribute : Attribute
    {
        public bool PreserveCase { get; set; }
    }
}

namespace System.Runtime.CompilerServices
{
    public sealed class ScriptImportAttribute : Attribute
    {
    }
}

namespace Ace.Library.Build.CompilerServices.Attributes
{
    public sealed class RegisterTypeAttribute : Attribute
    {
        public RegisterTypeAttribute(string typeName)
        {
        }
    }

    public sealed class RegisterLibraryInitialiserAttribute : Attribute
    {
    }
}

namespace Ace.Library.Build.CompilerServices.Attributes.Manifest
{
    public sealed class ManifestSectionBuilderAttribute : Attribute
    {
        public ManifestSectionBuilderAttribute(string sectionName)
        {
        }
    }

    public sealed class ManifestSectionCallbackAttribute : Attribute
    {
        public ManifestSectionCallbackAttribute(string sectionName)
        {
        }
    }
}
