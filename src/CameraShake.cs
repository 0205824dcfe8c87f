/*
 * Jitters a transform around the local position it had when enabled while shake stays above zero,
 * then puts it back and turns itself off.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {
	public Transform camTransform;
	
	public float shake = 0f;

	public float shakeAmount = 0.7f;
	public float decreaseFactor = 1.0f;
	
	Vector3 originalPos;
	
	void Awake()
	{
		if (camTransform == null)
		{
			camTransform = (Transform)GetComponent(typeof(Transform));
		}
	}

	void OnEnable()
	{
		originalPos = camTransform.localPosition;
	}

	void Update()
	{
		if (shake > 0)
		{
			camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

			// For example, a shake of 0.5 with decreaseFactor 1 lasts about half a second.
			shake -= Time.deltaTime * decreaseFactor;
		}
		else
		{
			shake = 0f;
			camTransform.localPosition = originalPos;
			this.enabled = false;
		}
	}
}
