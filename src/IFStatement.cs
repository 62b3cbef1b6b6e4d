using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Routes Call to TrueCalls or FalseCalls by a serialized flag that can be combined with new values
/// before the call.
/// </summary>
public class IFStatement : MonoBehaviour {

	/// <summary>
	/// define a condition.
	/// </summary>
	[SerializeField]
	bool condition = false;
	
	/// <summary>
	/// if condition is true will call.
	/// </summary>
	public UnityEvent TrueCalls;
	
	/// <summary>
	/// if condition is false will call.
	/// </summary>
	public UnityEvent FalseCalls;
    

	#region Properties

	/// <summary>
	/// setter and getter condition with Condition properti.
	/// </summary>
	public bool Condition
	{
		set { condition = value; }
		get { return condition; }
	}
	
	#endregion
	
	#region Methods
	
	/// <summary>
	/// based on the condition make a call. 
	/// </summary>
	public void Call() {
        if (Condition == true){
            TrueCalls.Invoke();
        }
        else {
            FalseCalls.Invoke();
        }
    }
    public bool OrCondition {
        set {
            // Write-only OR: once condition is true, this setter can never make it false again.
            // Only Condition resets it.
            condition = condition || value;
        }
    }

    public bool AndCondition {
        set {
            // Write-only AND: once condition is false, it stays false until Condition is assigned.
            condition =condition && value;
        }
    }
    public void OrConditionAndCall(bool value)
    {
        OrCondition = value;
        Call();
    }
    public void AndConditionAndCall(bool value)
    {
        AndCondition = value;
        Call();
    }
    public void ConditionAndCall(bool value)
    {
        Condition = value;
        Call();
    }
	#endregion
}
