// A retiring horse's ceremony flow, the server's flow number; flows past STORY_1 / NAVI_END skip those scenes.
public enum RetireFlow
{
    None = 0,
    Full = 1,
    STORY_1 = 2,
    WinG1 = 3,
    NAVI_END = 4,
    Common = 5
}
