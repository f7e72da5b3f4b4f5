using System.Collections.Generic;

namespace MyXamarinFunctions
{
    /// <summary>
    /// Platform service, got from DependencyService, that sends an analytics event.
    /// </summary>
    public interface IAnalyticsEvents
    {
        void SendEvent(string eventId);
        void SendEvent(string eventId, string paramName, string value);
        void SendEvent(string eventId, IDictionary<string, string> parameters);
    }
}
