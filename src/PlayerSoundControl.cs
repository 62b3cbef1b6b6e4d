/*
 * Plays player footsteps on the first AudioSource and one-off voice clips on the second, reached
 * through the static Instance set in Start and cleared on destroy. Each voice method sets
 * StopDialog, cancels every pending Invoke on this component, stops the current clip and plays a
 * random clip from its array. PlayParesh and PlayMotorJump leave a playing clip alone; the others
 * interrupt it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Wraps a clip array so a list of per-ride arrays can be serialized, since Unity does not
/// serialize jagged arrays.
/// </summary>
[Serializable]
public class RideSound
{
    public AudioClip[] Sounds;
}

public class PlayerSoundControl : MonoBehaviour {
	public static PlayerSoundControl Instance;

	public AudioClip FootStep1;
	public AudioClip FootStep2;

	public AudioClip[] PareshDialog;
	public AudioClip[] Die;
	public AudioClip[] Revive;
	public RideSound[] RidesSound;
	public AudioClip[] MotorJump;

	public AudioClip CloselyBoss;

	private AudioSource ft;
	private AudioSource dialog;
	public bool StopDialog;

	private bool select;

	public float ChanceToPlayMotorJump = 50f;

	private List<int> indexOfDialog = new List<int>();

	// Use this for initialization
	void Start () {
		Instance = this;

		ft = GetComponents<AudioSource> ()[0];
		dialog = GetComponents<AudioSource>()[1];
	}
	
	// Update is called once per frame

	void Update () {
		if (select) {
			return;
		}
	}

	public void PlayFootStep1()
	{
		ft.clip = FootStep1;
		ft.Play ();
	}

	public void PlayFootStep2()
	{
		ft.clip = FootStep2;
		ft.Play ();
	}

	public void PlayParesh()
	{
		if(dialog.isPlaying){
			return;
		}
		StopDialog = true;
		CancelInvoke ();
		dialog.Stop ();
		if(PareshDialog.Length > 0){
			dialog.clip = PareshDialog[UnityEngine.Random.Range(0, PareshDialog.Length)];
			dialog.Play ();
		}
	}

	public void PlayMotorJump()
	{
		if(dialog.isPlaying){
			return;
		}

		// Example: with ChanceToPlayMotorJump 50, values above 50 skip, so about half of calls
		// play; 100 always plays.
		float v = UnityEngine.Random.Range (0f, 100f);
		if (v > ChanceToPlayMotorJump) {
			return;
		}

		StopDialog = true;
		CancelInvoke ();
		dialog.Stop ();
		if(MotorJump.Length > 0){
			dialog.clip = MotorJump[UnityEngine.Random.Range(0, MotorJump.Length)];
			dialog.Play ();
		}
	}

	public void PlayRevive()
	{
		StopDialog = true;
		CancelInvoke ();
		dialog.Stop ();
		if(Revive.Length > 0){
			dialog.clip = Revive[UnityEngine.Random.Range(0, Revive.Length)];
			dialog.Play ();
		}
	}


	public void PlayRide(int index)
	{
		StopDialog = true;
		CancelInvoke ();
		dialog.Stop ();
		// index must fall within RidesSound; a ride with no clips only silences the voice.
		if(RidesSound[index].Sounds.Length > 0){
			dialog.clip = RidesSound[index].Sounds[UnityEngine.Random.Range(0, RidesSound[index].Sounds.Length)];
			dialog.Play ();
		}
	}

	public void PlayDie()
	{
		StopDialog = true;
		CancelInvoke ();
		dialog.Stop ();
		if(Die.Length > 0){
			dialog.clip = Die [UnityEngine.Random.Range (0, Die.Length)];
			dialog.Play ();
		}
	}

	public void PlayCloselyBoss()
	{
		StopDialog = true;
		CancelInvoke ();
		dialog.Stop ();
		dialog.clip = CloselyBoss;
		dialog.Play ();
	}

	public void OnDestroy()
	{
		Instance = null;
	}
}
