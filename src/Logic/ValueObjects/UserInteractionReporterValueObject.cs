/*
 * Holds one string constant naming a universal interaction.
 */
namespace Ace.Analytics.Logic.ValueObjects
{
    public class UserInteractionReporterValueObject
    {
        public const string UNIVERSAL_INTERACTION = "UNIVERSAL_INTERACTION";
    }
}
