// Button targets of the shared message boxes: yes and no of the box itself and of its yes/no layout.
public static partial class SceneWiring
{
    static void WireCommon()
    {
        Wire(typeof(MessageBoxYesNo), "buttonYes", "OnClickYesButton", typeof(MessageBoxCommon));
        Wire(typeof(MessageBoxYesNo), "buttonYesPurchase", "OnClickYesButton", typeof(MessageBoxCommon));
        Wire(typeof(MessageBoxYesNo), "buttonNo", "OnClickNoButton", typeof(MessageBoxCommon));
        Wire(typeof(MessageBoxCommon), "buttonYes", "OnClickYesButton");
        Wire(typeof(MessageBoxCommon), "buttonNo", "OnClickNoButton");
    }
}
