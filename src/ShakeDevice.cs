using UnityEngine;

public class ShakeDevice : MonoBehaviour {

	/// <summary>
	/// Fires after 10 shake readings, each within TIME_COUNTDOWN of the previous one.
	/// </summary>
	public System.Action OnShakedDevice = null;
	
	private float accelerometerUpdateInterval = 1.0f / 3.0f;
	
	//The greater the value of LowPassKernelWidthInSeconds, the slower the filtered value will converge
	
	private float lowPassKernelWidthInSeconds = 1.0f;
	
	private float shakeDetectionThreshold = 2.0f;
	
	public float TIME_COUNTDOWN = 1.0f;

	/// <summary>
	/// Stays 0 until SetShakeParameters runs; at 0 lowPassValue never changes, so the delta is the
	/// raw acceleration.
	/// </summary>
	private float lowPassFilterFactor;
	
	private Vector3 lowPassValue;
	
	private Vector3 acceleration;
	
	private Vector3 deltaAcceleration;

	private int countingShakeContinues = 0;
	
	private float countingShakeContinuesCooldown = 0.0f;
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		{
			acceleration = Input.acceleration;
			
			//Apply a low-pass filter
			
			lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);
			
			//Get the delta between the current value from accelerometer and the low-pass value
			
			deltaAcceleration = acceleration - lowPassValue;
			
			/**
			 * Based on the delta between accelerometer value and low pass value,
			 * determining if a "shake" happened or not
 			 *
			 * If the threshold is superior to ShakeDetectionThreshold = gotta shake it
			 */
			
			if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold)
			{
				countingShakeContinues++;
				countingShakeContinuesCooldown = TIME_COUNTDOWN;
			}
			
			if (countingShakeContinuesCooldown > 0)
			{
				// The count resets when no shake reading arrives for TIME_COUNTDOWN seconds.
				countingShakeContinuesCooldown -= Time.deltaTime;
				if (countingShakeContinuesCooldown <= 0)
				{
					countingShakeContinues = 0;
					countingShakeContinuesCooldown = 0;
				}
			}
			
			if (countingShakeContinues >= 10)
			{
				// check is not null
				if(OnShakedDevice != null) {
					// raise event to touch visitor
					OnShakedDevice();
				}
				
				countingShakeContinues = 0;
				countingShakeContinuesCooldown = 0;
			}
		}
	}
	
	/// <summary>
	/// Must be called for filtering to work: it computes the filter factor and seeds the baseline
	/// with the current reading.
	/// </summary>
	public void SetShakeParameters(float _accelerometerUpdateInterval, float _lowPassKernelWidthInSeconds, float _shakeDetectionThreshold, float _timeCountdown)
	{
		accelerometerUpdateInterval = _accelerometerUpdateInterval;
		
		lowPassKernelWidthInSeconds = _lowPassKernelWidthInSeconds;
		
		shakeDetectionThreshold = _shakeDetectionThreshold;
		
		TIME_COUNTDOWN = _timeCountdown;
		
		lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
		
		lowPassValue = Input.acceleration;
		
	}

	public void SetShakeParameters()
	{
		SetShakeParameters(accelerometerUpdateInterval, lowPassKernelWidthInSeconds, shakeDetectionThreshold, TIME_COUNTDOWN);
	}

}
