/*
 * A Timeline marker that acts as its own notification. Its two serialized switches become the
 * Retroactive and TriggerOnce flags, and its id is a default PropertyName.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[System.Serializable]
public class dialogueMarker : Marker, INotification, INotificationOptionProvider
{
    [SerializeField] bool retroactive;
    [SerializeField] bool emitonce;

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
