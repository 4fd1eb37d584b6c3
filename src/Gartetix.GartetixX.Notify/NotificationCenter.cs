namespace Gartetix.GartetixX.Notify;

/// <summary>
/// A message to the subscribers of a notification name, e.g. "NotificationOpenStoredDocDialog" with
/// Tuple&lt;StoredDocumentLevel, PrintDocumentType, int?&gt; as argument.
/// </summary>
public class Notification
{
    public Notification(string aSender, object aArgument, bool aHandled)
    {
        Sender = aSender;
        Argument = aArgument;
        Handled = aHandled;
    }

    public string Sender { get; }

    public object Argument { get; }

    /// <summary>
    /// Set by a subscriber that has dealt with the notification.
    /// </summary>
    public bool Handled { get; set; }
}

/// <summary>
/// Delivers notifications by name to the subscribers, synchronously on the sender's thread.
/// </summary>
public static class NotificationCenter
{
    private static readonly object _lock = new object();
    private static readonly Dictionary<string, List<Action<Notification>>> _subscribers = new Dictionary<string, List<Action<Notification>>>();

    public static void Subscribe(string aName, Action<Notification> aHandler)
    {
        lock (_lock)
        {
            if (!_subscribers.TryGetValue(aName, out var lHandlers))
            {
                _subscribers[aName] = lHandlers = new List<Action<Notification>>();
            }

            lHandlers.Add(aHandler);
        }
    }

    public static void Unsubscribe(string aName, Action<Notification> aHandler)
    {
        lock (_lock)
        {
            if (_subscribers.TryGetValue(aName, out var lHandlers))
            {
                lHandlers.Remove(aHandler);
            }
        }
    }

    public static void SendNotification(string aName, Notification aNotification)
    {
        Action<Notification>[] lHandlers;
        lock (_lock)
        {
            lHandlers = _subscribers.TryGetValue(aName, out var lList) ? lList.ToArray() : new Action<Notification>[0];
        }

        foreach (Action<Notification> lHandler in lHandlers)
        {
            lHandler(aNotification);
        }
    }
}
