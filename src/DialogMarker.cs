/*
 * A Timeline marker that is itself the notification sent to receivers. Its two serialized switches
 * become the flags that decide retroactive and one-time firing.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[System.Serializable]
public class DialogMarker : Marker, INotification, INotificationOptionProvider
{
    [SerializeField] bool retroactive;
    [SerializeField] bool emitonce;

    [SerializeField] public bool WaitForPlayer = true;

    /// <summary>
    /// Every marker reports the same default PropertyName as its id.
    /// </summary>
    public PropertyName id { get { return new PropertyName(); } }

    public NotificationFlags flags
    {
        get
        {
            return (retroactive ? NotificationFlags.Retroactive : 0) |
                   (emitonce ? NotificationFlags.TriggerOnce : 0);
        }
    }
}
