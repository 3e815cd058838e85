// Replaces the Everyplay screen recording SDK: recording is not supported here; it keeps its state and metadata, and the share modal closes at once.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Everyplay
{
    public static readonly Dictionary<string, object> Metadata = new Dictionary<string, object>();

    private static bool recording;
    private static bool paused;

    public static event Action<bool> ReadyForRecording;
    public static event Action<bool> FaceCamRecordingPermission;
    public static event Action FaceCamSessionStarted;
    public static event Action FaceCamSessionStopped;
    public static event Action RecordingStarted;
    public static event Action RecordingStopped;
    public static event Action<Texture2D, bool> ThumbnailTextureReady;
    public static event Action<int> UploadDidComplete;
    public static event Action<int, float> UploadDidProgress;
    public static event Action<int> UploadDidStart;
    public static event Action WasClosed;

    public static Texture2D ThumbnailTargetTexture { get; private set; }
    public static bool LowMemoryDevice { get; private set; }

    public static bool IsSupported()
    {
        return false;
    }

    public static bool IsRecordingSupported()
    {
        return false;
    }

    public static bool IsRecording()
    {
        return recording;
    }

    public static bool IsPaused()
    {
        return paused;
    }

    public static void SetLowMemoryDevice(bool state)
    {
        LowMemoryDevice = state;
    }

    public static void StartRecording()
    {
        recording = true;
        paused = false;
        // RecordingStarted fires synchronously inside this call, even though IsRecordingSupported
        // answers false. The Everyplay SDK raises it later, from its native side, once capture has
        // actually begun.
        if (RecordingStarted != null)
        {
            RecordingStarted();
        }
    }

    public static void PauseRecording()
    {
        paused = recording;
    }

    public static void ResumeRecording()
    {
        paused = false;
    }

    public static void StopRecording()
    {
        if (!recording)
        {
            return;
        }
        recording = false;
        paused = false;
        if (RecordingStopped != null)
        {
            RecordingStopped();
        }
    }

    public static void SetMetadata(string key, object value)
    {
        Metadata[key] = value;
    }

    public static void SetThumbnailTargetTexture(Texture2D texture)
    {
        ThumbnailTargetTexture = texture;
    }

    public static void ShowSharingModal()
    {
        Engine.Post(() =>
        {
            if (WasClosed != null)
            {
                WasClosed();
            }
        });
    }
}
