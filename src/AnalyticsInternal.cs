/*
 * Declares two empty Preserve classes, the second marked ScriptImport.
 */
using System.Runtime.CompilerServices;

namespace Ace.Analytics
{
    public class Preserve
    {
    }
}

namespace Ace.Analytics.Ace.Analytics
{
    [ScriptImport]
    public class Preserve
    {
    }
}
