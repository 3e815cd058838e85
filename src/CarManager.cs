/*
 * Spawns a random number of cars on one path and drives them each frame. The quality setting sets
 * the car limit, a copy of tweenPath is placed at this object, and its nodes are turned into world
 * points. The cars take distinct start points. Each Update refreshes the path if this object
 * moved, then gives a 10 % boost to any car with a faster car close behind before moving it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CarManager : MonoBehaviour {
    private const int MIN_NUMBER_CAR = 1;
	public static CarManager Instance;
	
	[SerializeField]
	iTweenPath tweenPath;
	[SerializeField]
	int maxNumberOfCars;
	Vector3[] path;
	/// <summary>
	/// Each point is removed once used, so no two of the first ten cars share a start; later cars
	/// start at 0.
	/// </summary>
	List<float> startPoints = new List<float>(){0.1f, 3, 6, 9, 12, 15, 18, 21, 24, 27};

	List<CarControl> lstCars = new List<CarControl> ();

    public List<CarControl> ListCar
    {
        get { return lstCars; }
    }

	void Awake() {
		Instance = this;
	}
	
	void Start () {

        InitCarQuantityBySetting();

        // Random.Range with ints excludes the maximum, so a maximum of 6 gives 1 to 5 cars.
        int numberOfCars = maxNumberOfCars > MIN_NUMBER_CAR ? Random.Range(MIN_NUMBER_CAR, maxNumberOfCars) : MIN_NUMBER_CAR;		
		// Works on a copy, so moving its transform leaves the referenced path untouched.
		tweenPath = Instantiate (tweenPath);

		TransformToPoint ();

		for(int i = 0; i < numberOfCars; i++) {
			// Random.Range(0, 3) + 1 picks one of the Truck1 to Truck3 models.
			GameObject go = Instantiate(ResourcesManager.Load("Models/Home/Cars/Truck"+(Random.Range(0, 3)+1), true)) as GameObject;
			CarControl car = go.GetComponent<CarControl>();
			
			if(startPoints.Count > 0) {
				int pos = Random.Range(0, startPoints.Count);
				car.SetPath(path, startPoints[pos]);
				startPoints.RemoveAt(pos);
			}
			else {
				car.SetPath(path, 0);
			}
			
			lstCars.Add(car);
		}
	}

	/// <summary>
	/// Moves the path to this object, then turns each node from the path's local space into world
	/// space.
	/// </summary>
	void TransformToPoint() {
		tweenPath.transform.position = transform.position;
		path = tweenPath.nodes.ToArray ();
		
		for(int i = 0; i<path.Length; i++) {
			path[i] = tweenPath.transform.TransformPoint(path[i]);
		}
	}

	void Update () {
		// The path is rebuilt only when this object has moved.
		if(!tweenPath.transform.position.Equals(transform.position)) {
			tweenPath.transform.position = transform.position;
			TransformToPoint();
			foreach(CarControl car in lstCars) {
				car.SetPath(path);
			}
		}
		
		foreach(CarControl car in lstCars) {
			CarControl unsafeCar = car.GetUnsafeObject();
			if(unsafeCar != null) {
				car.Accelerate(10);
			}
			car.Move(Time.deltaTime);
		}
	}

	#region Public methods

	public List<CarControl> GetCarsByDirection(CarControl car) {
		return lstCars.FindAll (delegate(CarControl o) {
			// Excludes the asking car itself.
			return o.Direction == car.Direction && !o.Equals(car);
		});
	}

    public void InitCarQuantityBySetting()
    {
        // Overwrites the serialized maxNumberOfCars, so the value set in the editor has no effect.
        switch (SaveGameSetting.CurrentQuality)
        {
            case SaveGameSetting.QualityType.Fastest:
                maxNumberOfCars = 2;
                break;
            case SaveGameSetting.QualityType.Fast:
                maxNumberOfCars = 4;
                break;
            default:
                maxNumberOfCars = 6;
                break;
        }
    }

	#endregion
}
