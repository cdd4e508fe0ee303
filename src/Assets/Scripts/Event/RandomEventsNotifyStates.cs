// Notification priorities of the random events
public enum RandomEventsNotifyStates
{
    NOTIFY_COOKIE_SHOWER = 0
}
