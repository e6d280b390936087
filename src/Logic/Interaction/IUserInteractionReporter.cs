/*
 * Reports a widget interaction, with or without data, returning a transaction id.
 */
using System;

namespace Ace.Analytics.Logic.Interaction
{
    public interface IUserInteractionReporter
    {
        Guid Report(string widgetId, string interactionName);
        Guid ReportWithData(string widgetId, string interactionName, object data);
    }
}
