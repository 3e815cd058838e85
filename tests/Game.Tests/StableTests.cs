// Stable jobs: the stable screen, feeding, grazing and the hot spring, training.
using UnityEngine;
using Xunit;

[Collection("game")]
public class StableTests
{
    [Fact]
    public void Scratch()
    {
        var w = new System.IO.StreamWriter("/tmp/jstable-log.txt") { AutoFlush = true }; System.Console.SetOut(w);
        using (GameHarness game = new GameHarness())
        {
            Engine.ComponentAdded += c => { if (c is ScriptCameraPopup) System.Console.WriteLine("ADDSCP id=" + c.GetHashCode() + " goAlive=" + (c.gameObject != null) + " name=" + c.gameObject.name + " lvl=" + Application.loadedLevelName + "\n" + System.Environment.StackTrace); };
            game.LogIn();
            System.Console.WriteLine("FARMOBJECTS " + Object.FindObjectsOfType<Transform>().Length);
            game.Load("Stables");
            game.Frames(600);
            foreach (ColorNumber cn in Object.FindObjectsOfType<ColorNumber>())
            {
                string p = cn.name; for (Transform t = cn.transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
                System.Console.WriteLine("CN " + p + " sample=" + (typeof(ColorNumber).GetField("sample", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(cn) != null));
            }
            System.Console.WriteLine("=== STABLE\n" + game.Screen());
            System.Console.WriteLine("OBJECTS " + Object.FindObjectsOfType<Transform>().Length);
            game.Tap("trainingBtn");
            game.Frames(300);
            System.Console.WriteLine("=== TRAINING\n" + game.Screen());
            var tm = ScriptTrainingPrepareManager.Instance;
            var bf = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            System.Console.WriteLine("same=" + ((object)typeof(StableManager).GetField("trainingManager", bf).GetValue(StableManager.Instance) == tm) + " fd=" + typeof(StableManager).GetField("facilityData", bf).GetValue(StableManager.Instance) + " sel=" + DataManager.selectedHorse + " count=" + Object.FindObjectsOfType<ScriptTrainingPrepareManager>().Length);
            System.Console.WriteLine("TM ready=" + tm.readyToNext + " grid=" + tm.ChooseTrack.Grid.transform.childCount + " bonus=" + (DataManager.trainingBonus != null) + " state=" + StableManager.Instance.CurrentState);
            for (int i = 0; i < tm.ChooseTrack.Grid.transform.childCount; i++) { var c = tm.ChooseTrack.Grid.transform.GetChild(i); System.Console.WriteLine("  track " + c.name + " active=" + c.gameObject.activeSelf); }
            System.Console.WriteLine("TRACK " + DataManager.TrainingTrack + " diff " + DataManager.TrainingDifficulty);
            { var s0 = ScriptCameraPopup.Instance; System.Console.WriteLine("SCP0 id=" + s0.GetHashCode() + " go=" + (s0.gameObject == null) + " parent=" + s0.transform.parent + " inList=" + s0.gameObject.GetComponents<ScriptCameraPopup>().Length + " dd=" + typeof(GameObject).GetField("m_DontDestroy", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(s0.gameObject)); }
            game.Tap("TrainingButton");
            game.Scene("TrainingAnimation");
            game.Frames(300);
            System.Console.WriteLine("=== ANIM\n" + game.Screen());
            var cp = GameObject.Find("CameraPopup"); System.Console.WriteLine("CP " + (cp == null ? "none" : cp.name + " comps=" + string.Join(",", System.Linq.Enumerable.Select(cp.GetComponents<Component>(), x => x.GetType().Name)) + " parent=" + cp.transform.parent));
            var llm = ScriptLongLoadingManager.Instance; System.Console.WriteLine("LLM " + (typeof(ScriptLongLoadingManager).GetField("blockTargetList", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(llm) == null));
            var scp = ScriptCameraPopup.Instance; System.Console.WriteLine("SCP id=" + scp.GetHashCode() + " name=" + scp.gameObject.name + " " + ReferenceEquals(scp, null) + " " + (scp == null) + " go=" + ReferenceEquals(scp.gameObject, null) + " " + (scp.gameObject == null) + " asset=" + scp.gameObject.scene.name);
            cp = GameObject.Find("CameraPopup"); System.Console.WriteLine("CP2 " + (cp == null ? "none" : cp.name + " comps=" + string.Join(",", System.Linq.Enumerable.Select(cp.GetComponents<Component>(), x => x.GetType().Name)) + " parent=" + cp.transform.parent));
            foreach (Transform t in new[] { UIRoot.Instance.transform, scp.transform })
            {
                System.Console.WriteLine("ROOT " + t.name);
                foreach (Transform ch in t) System.Console.WriteLine("  ch " + (ReferenceEquals(ch, null) ? "NULL" : ch == null ? "DESTROYED " + ch.name : ch.name + " tag=" + ch.tag));
            }
            game.Scene("Stables", 3000);
            game.Frames(300);
            System.Console.WriteLine("=== BACK\n" + game.Screen());
        }
    }
}
