/*
 * Immutable payload of an interaction notification: the transaction id as a string and the
 * caller's data, which is null when Report was used.
 */
namespace Ace.Analytics.Logic.Model
{
    public class InteractionReporterModel
    {
        private string _interactionId;
        private object _data;

        public string InteractionId
        {
            get { return _interactionId; }
        }

        public object Data
        {
            get { return _data; }
        }

        public InteractionReporterModel(string interactionId,
                                                                object data)
        {
            _interactionId = interactionId;
            _data = data;
        }
    }
}
