/*
 * Contract for handling a reported widget interaction. DataCollectorService implements it, and
 * LibraryActivator registers the running instance under this interface.
 */
using Ace.Analytics.Logic.Model;

namespace Ace.Analytics.Logic.Services
{
    public interface IInteractionProcessor
    {
        void ProcessInteraction(string widgetId,
                                                        string interactionName,
                                                        InteractionReporterModel interactionReporterModel);
    }
}
