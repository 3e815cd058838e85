/// <summary>
/// Empty subclass of MediaPlayerCtrl that adds no behavior of its own and serves only as a distinct
/// component type.
/// </summary>
public class MediaPlayer : MediaPlayerCtrl {

    public MediaPlayer()
    {

    }
}
