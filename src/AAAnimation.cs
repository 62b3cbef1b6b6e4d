/*
 * Moves, rotates and scales an object through a list of named target states, each blended from the
 * pose captured when the state began. SetNewState records the current position, rotation and scale
 * as the start, resets the timer and may fire WhenStart. Update then turns elapsed time over Speed
 * into a percent, optionally reversed, evaluates the state's curve and writes the blended pose,
 * firing WhenDone and OnComplete when a non-looping state ends. Objects with a RectTransform
 * animate anchoredPosition, others localPosition, while Process and the Set/Reset helpers apply or
 * record poses without touching the timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class AAAnimation : MonoBehaviour {

	public List<StatesInfo> States;

	public bool Active;

	/// <summary>
	/// Start pose captured by Start, SetNewState or SetCurrentTransform; the Curve methods blend
	/// from these toward the state's targets.
	/// </summary>
	private Vector3 cuPos;
	private Vector3 cuScal;
	private Quaternion cuRot;

	private float currentTime;
	private float percent;


	/// <summary>
	/// Index of the running state; Start takes the inspector value as the first state, and -1
	/// leaves nothing running.
	/// </summary>
	public int currentIndex;


    public RectTransform myTrans;

	public delegate void Complete(int Index);
	/// <summary>
	/// Raised with the finished state's index, right after that state's WhenDone event.
	/// </summary>
	public event Complete OnComplete;
    /// <summary>
    /// Level time at which the current state began, measured against DelayToStart; the flag below
    /// keeps a delayed WhenStart from firing more than once.
    /// </summary>
    private float delStart;
    private bool invokeStartDelayStart;

	[System.Serializable]
	public class StatesInfo
	{
		public string Name;
        public bool IgnoreX;
        public bool IgnoreY;
        public bool IgnoreZ;

        /// <summary>
        /// Seconds of level time to wait after SetNewState before the state starts animating.
        /// </summary>
        public float DelayToStart;

		public Vector3 Position;
		public Vector3 Rotation;
		public Vector3 Scale;

		/// <summary>
		/// Duration in seconds of one pass: percent is elapsed time divided by this value, and 0
		/// jumps straight to the end pose.
		/// </summary>
		public float Speed = 1f;

		public AnimationCurve curve;

		public bool EnableInStart = true;

		/// <summary>
		/// Runs percent from 1 down to 0, so the blend starts at the curve's value at 1 and ends at
		/// its value at 0, the captured start for a 0-to-1 curve.
		/// </summary>
		public bool Reverse = false;
		public bool Loop = false;

		public bool PositionAnimaton = true;
		public bool RotationAnimaton = true;
		public bool ScaleAnimaton = true;

		/// <summary>
		/// Interpolates Euler angles instead of quaternion components; see CurveRotateDegree.
		/// </summary>
		public bool DegreeRotate;

		public bool DisableWhenDone;
		public bool DestroyWhenDone;
        public bool DestroyParentWhenDone;

		public UnityEngine.Events.UnityEvent WhenStart;
		public UnityEngine.Events.UnityEvent WhenDone;

	}
		
	// Use this for initialization
	void Start () {
        myTrans = GetComponent<RectTransform>();
        if (myTrans == null)
            cuPos = transform.localPosition;
        else
            cuPos = myTrans.anchoredPosition;
        
		cuRot = transform.localRotation;
		cuScal = transform.localScale;
		
		// Clearing currentIndex first keeps SetNewState's same-index guard from skipping the
		// inspector-chosen start state.
		int startIndex = currentIndex;
		currentIndex = -1;

		Active = true;

		SetNewState(startIndex);
	}
	
	// Update is called once per frame

	void Update () {
		if (!Active) {
			return;
		}

		if (currentIndex < 0) {
			return;
		}

	    // Waits out the delay without advancing currentTime, so the full duration still plays
	    // afterwards; the delay runs on level time, so it also elapses while Active is off.
	    if (States[currentIndex].DelayToStart > 0f && Time.timeSinceLevelLoad < delStart + States[currentIndex].DelayToStart )
	    {
	        return;
	    }

	    // A delayed state fires WhenStart here, on the first frame after the delay, instead of in
	    // SetNewState.
	    if (States[currentIndex].DelayToStart > 0f && !invokeStartDelayStart)
	    {
	        States[currentIndex].WhenStart.Invoke();
	        invokeStartDelayStart = true;
	    }

		// A forward non-looping state stops here on the frame after its percent passed 1.
		if (!States [currentIndex].Loop && percent > 1f) {
			return;
		}


		if (States [currentIndex].Reverse) {
			if (States [currentIndex].Speed == 0f) {
				percent = 0f;
			} else {
				// Example: Speed 2 and currentTime 0.5 give percent 0.75, counting down to 0 where
				// it is clamped.
				percent = 1f-(currentTime / States [currentIndex].Speed);
			}
			if (percent <= 0f) {
				percent = 0f;
			}
		} else {
			if (States [currentIndex].Speed == 0f) {
				percent = 1f;
			} else {
				percent = currentTime / States [currentIndex].Speed;
			}
		}

		// Time is added after percent is computed, so the first animated frame uses time 0.
		currentTime += Time.deltaTime;

		if (States[currentIndex].PositionAnimaton) {
            
		    // RectTransform positions go to anchoredPosition, which keeps only x and y.
		    if (myTrans == null)
		    {
		        transform.localPosition = CurvePosition(percent);
		    }
		    else
		    {
		        myTrans.anchoredPosition = CurvePosition(percent);
		    }
		}

		if (States [currentIndex].ScaleAnimaton) {
			transform.localScale = CurveScale(percent);
		}
		if (States [currentIndex].RotationAnimaton) {
			if (States [currentIndex].DegreeRotate) {
				transform.localRotation = CurveRotateDegree (percent);
			} else {
				transform.localRotation = CurveRotate (percent);
			}
		}

		// Completion fires WhenDone, then OnComplete, then disables or destroys as flagged;
		// Destroy takes effect at the end of the frame, so the later checks still run.
		if (!States [currentIndex].Loop) {
			if(States[currentIndex].Reverse)
			{
					if(percent <= 0f){
					States[currentIndex].WhenDone.Invoke();
						if(OnComplete != null){
							OnComplete(currentIndex);
						}
					if(States[currentIndex].DisableWhenDone)
						gameObject.SetActive(false);
					if(States[currentIndex].DestroyWhenDone)
						Destroy(gameObject);
                        if (States[currentIndex].DestroyParentWhenDone)
                            Destroy(gameObject.transform.parent.gameObject);
                }
			}
			else
			{
				if(percent >= 1f){
					States[currentIndex].WhenDone.Invoke();
					if(OnComplete != null){
						OnComplete(currentIndex);
					}
					if(States[currentIndex].DisableWhenDone)
						gameObject.SetActive(false);
					if(States[currentIndex].DestroyWhenDone)
						Destroy(gameObject);
                        if (States[currentIndex].DestroyParentWhenDone)
                            Destroy(gameObject.transform.parent.gameObject);
					}
			}
		}
	}

	/// <summary>
	/// Applies a state's pose at a given percent without changing currentIndex or the timer and
	/// without firing events; it blends from whatever start pose is currently captured.
	/// </summary>
	public void Process(int state, float percent){
		if (States[state].PositionAnimaton) {
            if (myTrans == null)
            {
                transform.localPosition = CurvePosition(state, percent);
            }
            else
            {
                myTrans.anchoredPosition = CurvePosition(state, percent);
            }
		}
		if (States[state].ScaleAnimaton) {
			transform.localScale = CurveScale(state, percent);
		}
		if (States[state].RotationAnimaton) {
			if (States [state].DegreeRotate) {
				transform.localRotation = CurveRotateDegree (state, percent);
			} else {
				transform.localRotation = CurveRotate (state, percent);
			}
		}
	}

	/// <summary>
	/// Pausing only skips Update, so currentTime stays frozen and the animation resumes where it
	/// stopped.
	/// </summary>
	public void SetActive(bool value)
	{
		Active = value;
	}

	/// <summary>
	/// Asking for the state already running does nothing, so repeated calls do not restart it.
	/// </summary>
	public void SetNewState(int index)
	{
		if (index == currentIndex)
			return;
		
		currentTime = 0f;
		currentIndex = index;
		percent = 0f;

		// Reactivates a disabled object first, so WhenStart below can fire for it.
		if (States [currentIndex].EnableInStart && !gameObject.activeSelf) {
			gameObject.SetActive(true);
		}
	    invokeStartDelayStart = false;
	    delStart = Time.timeSinceLevelLoad;
        if (myTrans == null)
            cuPos = transform.localPosition;
        else
            cuPos = myTrans.anchoredPosition;
        
        cuRot = transform.localRotation;
		cuScal = transform.localScale;

	    // Without a delay WhenStart fires at once, but only when the object is active.
	    if (States[currentIndex].DelayToStart <= 0f && gameObject.activeSelf)
	    {
                States[currentIndex].WhenStart.Invoke();
            }

		// A zero-duration state with no delay is applied and completed right here, without waiting
		// for Update.
		if (States [currentIndex].Speed == 0f && States[currentIndex].DelayToStart <= 0f) {
			// A reversed state ends at percent 0, as Update shows it.
			percent = States [currentIndex].Reverse ? 0f : 1f;

			if (States[currentIndex].PositionAnimaton) {
			    if (myTrans == null)
			    {
			        transform.localPosition = CurvePosition(percent);
			    }
			    else
			    {
			        myTrans.anchoredPosition = CurvePosition(percent);
			    }
                
			}

			if (States [currentIndex].ScaleAnimaton) {
				transform.localScale = CurveScale(percent);
			}
			if (States [currentIndex].RotationAnimaton) {
				if (States [currentIndex].DegreeRotate) {
					transform.localRotation = CurveRotateDegree (percent);
				} else {
					transform.localRotation = CurveRotate (percent);
				}
			}

			if (!States [currentIndex].Loop) {
				States[currentIndex].WhenDone.Invoke();
				if(OnComplete != null){
					OnComplete(currentIndex);
				}
				if(States[currentIndex].DisableWhenDone)
					gameObject.SetActive(false);
				if(States[currentIndex].DestroyWhenDone)
					Destroy(gameObject);
                    if (States[currentIndex].DestroyParentWhenDone)
                        Destroy(gameObject.transform.parent.gameObject);
            }
        }
	}

	/// <summary>
	/// Re-captures the start pose mid-state; the next Update blends from it at the current percent
	/// without resetting the timer.
	/// </summary>
	public void SetCurrentTransform()
	{
		if (myTrans == null)
		    cuPos = transform.localPosition;
		else
		    cuPos = myTrans.anchoredPosition;
        
		cuRot = transform.localRotation;
		cuScal = transform.localScale;
	}

	/// <summary>
	/// With Loop off, percent above 1 is clamped; with Loop on it passes to Evaluate, where the
	/// curve's wrap mode decides the value.
	/// </summary>
	Vector3 CurvePosition(float delta){

		Vector3 v = Vector3.zero;

		if (!States [currentIndex].Loop && delta > 1f) {
			delta = 1f;
		}

	    if (myTrans == null)
	    {
	        // Ignored axes keep the object's live value rather than the captured start, so they
	        // are left as they are each frame.
	        if (States[currentIndex].IgnoreX)
	        {
	            v.x = transform.localPosition.x;
	        }
	        else
	        {
	            v.x = curveValue(cuPos.x, States[currentIndex].Position.x, States[currentIndex].curve.Evaluate(delta));
	        }
	        if (States[currentIndex].IgnoreY)
	        {
	            v.y = transform.localPosition.y;
	        }
	        else
	        {
	            v.y = curveValue(cuPos.y, States[currentIndex].Position.y, States[currentIndex].curve.Evaluate(delta));
	        }
	        if (States[currentIndex].IgnoreZ)
	        {
	            v.z = transform.localPosition.z;
	        }
	        else
	        {
	            v.z = curveValue(cuPos.z, States[currentIndex].Position.z, States[currentIndex].curve.Evaluate(delta));
	        }
	        return v;
	    }


	    // For a RectTransform only x and y are blended; z stays 0 and is dropped when converted to
	    // the two-component anchoredPosition.
	    if (States[currentIndex].IgnoreX)
	    {
	        v.x = myTrans.anchoredPosition.x;
	    }
	    else
	    {
	        v.x = curveValue(cuPos.x, States[currentIndex].Position.x, States[currentIndex].curve.Evaluate(delta));
	    }
	    if (States[currentIndex].IgnoreY)
	    {
	        v.y = myTrans.anchoredPosition.y;
	    }
	    else
	    {
	        v.y = curveValue(cuPos.y, States[currentIndex].Position.y, States[currentIndex].curve.Evaluate(delta));
	    }
       
	    return v;
	}

	/// <summary>
	/// Same as CurvePosition(float) but for the given state, used by Process; the parameter hides
	/// the currentIndex field.
	/// </summary>
	Vector3 CurvePosition(int currentIndex, float delta){

		Vector3 v = Vector3.zero;

		if (!States [currentIndex].Loop && delta > 1f) {
			delta = 1f;
		}

	    if (myTrans == null)
	    {
	        if (States[currentIndex].IgnoreX)
	        {
	            v.x = transform.localPosition.x;
	        }
	        else
	        {
	            v.x = curveValue(cuPos.x, States[currentIndex].Position.x, States[currentIndex].curve.Evaluate(delta));
	        }
	        if (States[currentIndex].IgnoreY)
	        {
	            v.y = transform.localPosition.y;
	        }
	        else
	        {
	            v.y = curveValue(cuPos.y, States[currentIndex].Position.y, States[currentIndex].curve.Evaluate(delta));
	        }
	        if (States[currentIndex].IgnoreZ)
	        {
	            v.z = transform.localPosition.z;
	        }
	        else
	        {
	            v.z = curveValue(cuPos.z, States[currentIndex].Position.z, States[currentIndex].curve.Evaluate(delta));
	        }
	        return v;
	    }


	    if (States[currentIndex].IgnoreX)
	    {
	        v.x = myTrans.anchoredPosition.x;
	    }
	    else
	    {
	        v.x = curveValue(cuPos.x, States[currentIndex].Position.x, States[currentIndex].curve.Evaluate(delta));
	    }
	    if (States[currentIndex].IgnoreY)
	    {
	        v.y = myTrans.anchoredPosition.y;
	    }
	    else
	    {
	        v.y = curveValue(cuPos.y, States[currentIndex].Position.y, States[currentIndex].curve.Evaluate(delta));
	    }

	    return v;
	}

	Vector3 CurveScale(float delta){
		Vector3 v = Vector3.zero;

		if (!States [currentIndex].Loop && delta > 1f) {
			delta = 1f;
		}

		v.x = curveValue (cuScal.x, States[currentIndex].Scale.x, States[currentIndex].curve.Evaluate (delta));
		v.y = curveValue (cuScal.y, States[currentIndex].Scale.y, States[currentIndex].curve.Evaluate (delta));
		v.z = curveValue (cuScal.z, States[currentIndex].Scale.z, States[currentIndex].curve.Evaluate (delta));

		return v;
	}
		
	Vector3 CurveScale(int currentIndex, float delta){
		Vector3 v = Vector3.zero;

		if (!States [currentIndex].Loop && delta > 1f) {
			delta = 1f;
		}

		v.x = curveValue (cuScal.x, States[currentIndex].Scale.x, States[currentIndex].curve.Evaluate (delta));
		v.y = curveValue (cuScal.y, States[currentIndex].Scale.y, States[currentIndex].curve.Evaluate (delta));
		v.z = curveValue (cuScal.z, States[currentIndex].Scale.z, States[currentIndex].curve.Evaluate (delta));

		return v;
	}

	/// <summary>
	/// Blends each of the four quaternion components separately from the captured rotation toward
	/// the quaternion built from the state's Euler angles, so targets that differ by a full turn
	/// give the same result.
	/// </summary>
	Quaternion CurveRotate(float delta){
		Vector3 v = new Vector3 ();

		float w=0;

		if (!States [currentIndex].Loop && delta > 1f) {
			delta = 1f;
		}

		v.x = curveValue (cuRot.x, Quaternion.Euler(States[currentIndex].Rotation).x, States[currentIndex].curve.Evaluate (delta));
		v.y = curveValue (cuRot.y, Quaternion.Euler(States[currentIndex].Rotation).y, States[currentIndex].curve.Evaluate (delta));
		v.z = curveValue (cuRot.z, Quaternion.Euler(States[currentIndex].Rotation).z, States[currentIndex].curve.Evaluate (delta));
		w = curveValue (cuRot.w, Quaternion.Euler(States[currentIndex].Rotation).w, States[currentIndex].curve.Evaluate (delta));

		return new Quaternion(v.x, v.y, v.z, w);
	}

	Quaternion CurveRotate(int currentIndex, float delta){
		Vector3 v = new Vector3 ();

		float w=0;

		if (!States [currentIndex].Loop && delta > 1f) {
			delta = 1f;
		}

		v.x = curveValue (cuRot.x, Quaternion.Euler(States[currentIndex].Rotation).x, States[currentIndex].curve.Evaluate (delta));
		v.y = curveValue (cuRot.y, Quaternion.Euler(States[currentIndex].Rotation).y, States[currentIndex].curve.Evaluate (delta));
		v.z = curveValue (cuRot.z, Quaternion.Euler(States[currentIndex].Rotation).z, States[currentIndex].curve.Evaluate (delta));
		w = curveValue (cuRot.w, Quaternion.Euler(States[currentIndex].Rotation).w, States[currentIndex].curve.Evaluate (delta));

		return new Quaternion(v.x, v.y, v.z, w);
	}

	/// <summary>
	/// Blends Euler angles instead, so turns of 360 degrees or more show: start 0, target 360 and
	/// curve value 0.5 give 180. The start comes from eulerAngles, which reports 0 to 360, so a
	/// start of -90 is read as 270.
	/// </summary>
	Quaternion CurveRotateDegree(float delta){
		Vector3 v = new Vector3 ();

		if (!States [currentIndex].Loop && delta > 1f) {
			delta = 1f;
		}

		v.x = curveValue (cuRot.eulerAngles.x, States[currentIndex].Rotation.x, States[currentIndex].curve.Evaluate (delta));
		v.y = curveValue (cuRot.eulerAngles.y, States[currentIndex].Rotation.y, States[currentIndex].curve.Evaluate (delta));
		v.z = curveValue (cuRot.eulerAngles.z, States[currentIndex].Rotation.z, States[currentIndex].curve.Evaluate (delta));

		return Quaternion.Euler(v.x, v.y, v.z);
	}

	Quaternion CurveRotateDegree(int currentIndex, float delta){
		Vector3 v = new Vector3 ();

		if (!States [currentIndex].Loop && delta > 1f) {
			delta = 1f;
		}

		v.x = curveValue (cuRot.eulerAngles.x, States[currentIndex].Rotation.x, States[currentIndex].curve.Evaluate (delta));
		v.y = curveValue (cuRot.eulerAngles.y, States[currentIndex].Rotation.y, States[currentIndex].curve.Evaluate (delta));
		v.z = curveValue (cuRot.eulerAngles.z, States[currentIndex].Rotation.z, States[currentIndex].curve.Evaluate (delta));

		return Quaternion.Euler(v.x, v.y, v.z);
	}

	//(end-start) * curveValue + start;
	float curveValue(float start, float end, float curveValue){
		return (end - start) * curveValue + start;
	}

	/// <summary>
	/// Records the object's current position as the state's target, from anchoredPosition for
	/// RectTransforms.
	/// </summary>
	public void SetPosition(int index)
	{
	    if (myTrans == null)
	        States[index].Position = transform.localPosition;
	    else
	        States[index].Position = myTrans.anchoredPosition;
	}

	/// <summary>
	/// Snaps the object to the state's target position, keeping ignored axes; for RectTransforms
	/// the z value is dropped.
	/// </summary>
	public void SetStatePosition(int index)
	{
		if (States [index].PositionAnimaton) {
            if (myTrans == null)
                transform.localPosition = new Vector3(States[index].IgnoreX ? transform.localPosition.x : States[index].Position.x, States[index].IgnoreY ? transform.localPosition.y : States[index].Position.y, States[index].IgnoreZ ? transform.localPosition.z : States[index].Position.z);
            else
                myTrans.anchoredPosition = new Vector3(States[index].IgnoreX ? myTrans.anchoredPosition.x : States[index].Position.x, States[index].IgnoreY ? myTrans.anchoredPosition.y : States[index].Position.y, States[index].IgnoreZ ? transform.localPosition.z : States[index].Position.z);
		}
	}

	public void ResetPosition(int index)
	{
		States [index].Position = Vector3.zero;
	}

	public void SetScale(int index)
	{

		States [index].Scale = transform.localScale;
	}

	/// <summary>
	/// A zero target scale collapses the object when ScaleAnimaton is on.
	/// </summary>
	public void ResetScale(int index)
	{
		States [index].Scale = Vector3.zero;
	}

	public void SetStateScale(int index)
	{
		if (States [index].ScaleAnimaton) {
		    transform.localScale = States[index].Scale; 
		}
	}

	/// <summary>
	/// Records the current local rotation as Euler angles, which come back in the range 0 to 360.
	/// </summary>
	public void SetRotation(int index)
	{

		States [index].Rotation = transform.localRotation.eulerAngles;
	}

	public void SetStateRotation(int index)
	{
		if (States [index].RotationAnimaton) {
			transform.localRotation = Quaternion.Euler(States[index].Rotation);
		}
	}

	public void ResetRotaion(int index)
	{
		States [index].Rotation = Vector3.zero;
	}

	/// <summary>
	/// Appends a state whose targets equal the current pose and whose animations are all off, with
	/// a one-second linear curve. It looks up the RectTransform itself so it works before Start has
	/// run; with two states already listed the new one is named State 3.
	/// </summary>
	public void AddState()
	{
	    myTrans = GetComponent<RectTransform>();
		if (States == null) {
			States = new List<StatesInfo>();
		}

	    Vector3 pos;
        if (myTrans == null)
	        pos = transform.localPosition;
	    else
	        pos = myTrans.anchoredPosition;
		States.Add (new StatesInfo (){ 
            Name = "State " + (States.Count + 1), 
            PositionAnimaton = false, 
            RotationAnimaton = false, 
            ScaleAnimaton = false, 
            Position = pos, 
            Rotation = transform.localRotation.eulerAngles, 
            Scale = transform.localScale, 
            Speed = 1f, 
            curve = AnimationCurve.Linear (0f, 0f, 1f, 1f)
        });
	}

}
