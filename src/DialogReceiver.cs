/*
 * Receives Timeline notifications and logs a line only when one is a DialogMarker; it ignores
 * every other notification.
 */
using UnityEngine;
using UnityEngine.Playables;


public class DialogReceiver : MonoBehaviour, INotificationReceiver
{
    public void OnNotify(Playable origin, INotification notification, object context)
    {
        if (notification is DialogMarker)
        {
            Debug.Log("hey hey");
        }
    }
}
