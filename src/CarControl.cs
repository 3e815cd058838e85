/*
 * Moves one car back and forth along a shared point path and handles short speed boosts. Each
 * frame CarManager calls GetUnsafeObject, possibly Accelerate, then Move. Update eases speed
 * toward newSpeed and, once reached, sets newSpeed back to originSpeed so the car eases back down.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarControl : MonoBehaviour {
	/// <summary>
	/// The length of one full run in movingDistance units; Move turns movingDistance / distance
	/// into a 0 to 1 position along the path.
	/// </summary>
	float distance = 30;
	[SerializeField]
	float offsetRight;

	public float originSpeed;
	public float speed;
	public float newSpeed;
	Vector3[] path;
	public float movingDistance;
	/// <summary>
	/// Either +1 or -1, and flipped at each end of the path.
	/// </summary>
	int direction = 1;
	float percent;

    public int Direction
    {
        get { return direction; }
    }

    public bool IsAccelerating
    {
        get { return speed != originSpeed; }
    }
	
	void Start () {
		originSpeed = Random.Range (0.95f, 1.25f);
		speed = originSpeed;
		newSpeed = originSpeed;
		direction = Random.Range (0, 2) > 0 ? 1 : -1;
	}
	
	void Update () {
		if(speed != newSpeed) {
			// Closes part of the gap each frame and snaps once within 0.01, so the equality checks
			// can settle.
			speed = Mathf.Lerp(speed, newSpeed, Time.deltaTime * 2);
			if(Mathf.Abs(speed - newSpeed) < 0.01f) {
				speed = newSpeed;
			}
		}
		else if(newSpeed != originSpeed) {
			newSpeed = originSpeed;
		}
	}

	public void SetPath(Vector3[] path) {
		this.path = path;
	}

	public void SetPath(Vector3[] path, float startPos) {
		this.path = path;
		movingDistance = startPos;
	}

	public void Move(float deltaTime) {
		// At either end the direction flips and the distance is clamped back into 0 to distance.
		if(movingDistance >= distance || movingDistance <= 0) {
			direction *= -1;
			movingDistance = Mathf.Clamp(movingDistance, 0, distance);
		}
		
		movingDistance += deltaTime * direction * speed;
		percent = Mathf.Clamp01 (movingDistance / distance);
		
		Vector3 center = iTween.PointOnPath (path, percent);
		// Looks 0.5 % ahead in the travel direction to get a heading; at an end the clamp can make
		// both points equal, and then the old facing is kept.
		float nextPercent = Mathf.Clamp01 (percent + 0.005f * direction);
		Vector3 right = iTween.PointOnPath (path, nextPercent) - center;
		
		if (right != Vector3.zero) {
			transform.forward = right;
		}
		
		// Shifts the car sideways off the path centre by offsetRight.
		center -= transform.right.normalized * offsetRight;
		
		transform.position = center;
	}

	/// <summary>
	/// Finds a car going the same way that is behind this one, faster and within 3 units.
	/// Multiplying by direction makes "behind" work both ways, and because of the descending sort
	/// Find returns the match with the largest movingDistance.
	/// </summary>
	public CarControl GetUnsafeObject() { 
		List<CarControl> carsInDirection = CarManager.Instance.GetCarsByDirection (this);
		carsInDirection.Sort (delegate (CarControl x, CarControl y) {
			return y.movingDistance.CompareTo(x.movingDistance);
		});
		
		CarControl unsafeCar = carsInDirection.Find (delegate(CarControl o) {
			return o.movingDistance * o.direction < this.movingDistance * this.direction &&  o.speed > this.speed && Vector3.Distance(o.transform.position, transform.position) < 3;
		});
		
		return unsafeCar;
	}
	
	public void Accelerate(float percent) {
		// The boost is relative to the current speed: speed 1.0 with percent 10 gives newSpeed
		// 1.1.
		newSpeed = speed + speed * percent / 100;
	}
}
