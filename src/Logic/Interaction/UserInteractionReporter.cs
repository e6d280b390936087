/*
 * Entry point for reporting widget interactions. Both public methods feed one helper, which wraps
 * the data in an InteractionReporterModel and passes it to the IInteractionProcessor;
 * LibraryActivator registers the running DataCollectorService for that interface.
 */
using System;
using Ace.Analytics.Logic.Model;
using Ace.Analytics.Logic.Services;

namespace Ace.Analytics.Logic.Interaction
{
    public class UserInteractionReporter : IUserInteractionReporter
    {
        private readonly IInteractionProcessor _interactionProcessor;

        public UserInteractionReporter(IInteractionProcessor interactionProcessor)
        {
            _interactionProcessor = interactionProcessor;
        }

        public Guid ReportWithData(string widgetId, string interactionName, object data)
        {
            return ProcessWidgetInteraction(widgetId, interactionName, data);
        }

        public Guid Report(string widgetId, string interactionName)
        {
            return ProcessWidgetInteraction(widgetId, interactionName);
        }

        /// <summary>
        /// A new Guid is created on each call. Its string form goes into the model and the same
        /// Guid is returned, so callers can match reports. Report passes null as the data.
        /// </summary>
        private Guid ProcessWidgetInteraction(string widgetId, string interactionName, object data = null)
        {
            var transactionId = Guid.NewGuid();
            var interactionReport = new InteractionReporterModel(transactionId.ToString(), data);
            _interactionProcessor.ProcessInteraction(widgetId, interactionName, interactionReport);
            return transactionId;
        }
    }
}
