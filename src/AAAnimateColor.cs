/*
 * Fades a UI graphic's color between startColor and endColor along an animation curve while Active
 * is set. Each Update divides elapsed time by Speed, so Speed acts as the duration in seconds. It
 * then evaluates the curve at that fraction and blends every channel; SetActive restarts or resets
 * the run.
 */
using UnityEngine;
using UnityEngine.UI;

public class AAAnimateColor : MonoBehaviour {

	public AnimationCurve curve;

	public float Speed = 1f;

	public bool Loop = false;

	public bool Active;

	private float currentTime;
	private float percent;

	public Color startColor;
	public Color endColor;

	public MaskableGraphic Target;

	void Awake()
	{
		if (Target == null) {
			Target = GetComponent<MaskableGraphic>();
		}
	}

	// Update is called once per frame
	void Update () {
		if (!Active) {
			return;
		}

		if (!Loop && percent > 1f) {
			return;
		}

		if (Speed == 0f) {
			percent = 1f;
		} else {
			// Speed 2 after 0.5 s gives 0.25; time is added only after painting, so the first
			// frame uses time 0.
			percent = currentTime / Speed;
		}

	
		Target.color = CurveColor (percent);

		currentTime += Time.deltaTime;
	}

	public void SetActive(bool value)
	{
		Active = value;
		percent = 0f;
		if (!value) {
			Target.color = startColor;
		} else {
			currentTime = 0f;
		}
	}

	Color CurveColor(float delta){
		if (!Loop && delta > 1f) {
			delta = 1f;
		}



		float r = curveValue (startColor.r, endColor.r, curve.Evaluate (delta));
		float g = curveValue (startColor.g, endColor.g, curve.Evaluate (delta));
		float b = curveValue (startColor.b, endColor.b, curve.Evaluate (delta));
		float a = curveValue (startColor.a, endColor.a, curve.Evaluate (delta));

		return new Color (r, g, b, a);
	}

	//(end-start) * curveValue + start;
	float curveValue(float start, float end, float curveValue){
		return (end - start) * curveValue + start;
	}
}
