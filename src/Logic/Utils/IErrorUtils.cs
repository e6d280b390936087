/*
 * Reports an error message; ErrorUtils throws or ignores it depending on a setting.
 */
namespace Ace.Analytics.Logic.Utils
{
    public interface IErrorUtils
    {
        void ThrowException(string message);
    }
}
