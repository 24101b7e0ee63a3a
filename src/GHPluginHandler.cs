/*
 * Turns photo-chooser and camera outcomes, which arrive as calls by method name, into static
 * events that any script can subscribe to without holding this component.
 */
using UnityEngine;
using System;
using System.IO;

public class GHPluginHandler : MonoBehaviour
{
    public static event Action<String> photoChooserSucceededEvent;
    public static event Action<String> cameraPhotoSucceededEvent;

    public static event Action photoChooserFailedEvent;
    public static event Action cameraPhotoFailedEvent;

    public void photoChooserSucceeded(String path)
    {
        // A success path is forwarded only when there is a subscriber and the file exists. A path
        // to a missing file raises neither the success nor the failure event.
        if (photoChooserSucceededEvent != null && File.Exists(path)) {
            photoChooserSucceededEvent(path);
        }
    }

    public void cameraPhotoSucceeded(String path)
    {
        if (cameraPhotoSucceededEvent != null && File.Exists(path)) {
            cameraPhotoSucceededEvent(path);
        }
    }

    public void photoChooserFailed()
    {
        if (photoChooserFailedEvent != null) {
            photoChooserFailedEvent();
        }
    }

    public void cameraPhotoFailed()
    {
        if (cameraPhotoFailedEvent != null) {
            cameraPhotoFailedEvent();
        }
    }
}
