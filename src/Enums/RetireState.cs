// Retire ceremony states: Scene1, the replays Run1..Run8 (Run1 + 1 is Run2), then Scene2..Scene5.
public enum RetireState
{
    Scene1,
    Run1,
    Run2,
    Run3,
    Run4,
    Run5,
    Run6,
    Run7,
    Run8,
    Scene2,
    Scene3,
    Scene4,
    Scene5
}
