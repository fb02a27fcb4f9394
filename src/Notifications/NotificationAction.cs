/*
 * Declares NotificationAction, a delegate that takes NotificationChangedEventArgs and returns
 * nothing.
 */
using System.ComponentModel.DataAnnotations;

namespace Monitor.Shared.Notifications
{
    public delegate void NotificationAction(NotificationChangedEventArgs args);
}
