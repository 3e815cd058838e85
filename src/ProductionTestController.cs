/*
 * On-screen buttons for trying productions: each click creates a production under this object
 * through ProductionManager, registers a log callback and plays it.
 */
using UnityEngine;
using Production;

public class ProductionTestController : MonoBehaviour {
	[SerializeField] AbstractProduction production;
	ProductionManager productionManager;

	void OnComplateEvent()
	{
		Debug.Log("ComplateEvent by Producation Dummy Controller");
	}

	void OnComplateMatingProductionEvent()
	{
		Debug.Log("ComplateEvent by MatingEffect");
	}

	void OnComplateEventTest()
	{
		Debug.Log("ComplateEvent by Producation Test Controller");
	}

	void Start()
	{
		// Reading Instance creates a ProductionManager object if the scene has none.
		productionManager = ProductionManager.Instance;
	}

	void OnGUI()
	{
		//ProductionManagerを呼ぶことでプロダクションクラスを呼び出す
		//引数にはプロダクション表示する自分のゲームオブジェクトを渡します
		//ProductionManagerが返す値をキャストすることで、好きなタイプのプロダクションクラスに入れることができます

		//戻り値を好きなプロダクションクラスに入れてください
		if (GUI.Button(new Rect(0, 0, 180, 50), "DummyProductionCreate"))
		{
			// The completion callback is registered before Play, so it is in place when the
			// production finishes.
			production = productionManager.CreateProduction<DummyProduction>(this.gameObject);
			production.SetProductionComplate(OnComplateEvent);
			production.Play();
		}

		if (GUI.Button(new Rect(0, 50, 180, 50), "MatingProductionCreate"))
		{
			production = productionManager.CreateProduction<MatingProducation>(this.gameObject);
			production.SetProductionComplate(OnComplateMatingProductionEvent);
			production.Play();
		}

		if (GUI.Button(new Rect(0, 100, 180, 50), "TestProducation(作成中)"))
		{
			// ProductionManager has no prefab path for TestProduction, so this button plays a
			// DummyProduction showing the type name.
			production = productionManager.CreateProduction<TestProduction>(this.gameObject);
			production.SetProductionComplate(OnComplateEventTest);
			production.Play();
		}
	}

}
