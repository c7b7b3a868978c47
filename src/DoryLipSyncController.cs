/*
 * Pairs each dialog audio event with a facial animation clip so Dory's mouth moves in step with
 * the line. Callers pass an event name, and PlayLipSync posts it to the audio system and then
 * looks it up in the table to play the matching Animator state. PlayLipSyncRandom picks one name
 * from a caller's list and routes it through the same path. The Animator is resolved in Start, so
 * lip sync cannot run before then.
 */
using UnityEngine;
using System.Collections.Generic;
using Fabric;

public class DoryLipSyncController : Singleton<DoryLipSyncController>
{

	/// <summary>
	/// Keys are audio event names and values are Animator state names. Several events may share one
	/// clip, as Idle2 and Presence4 both do.
	/// </summary>
	private Dictionary<string, string> _animationEvents;
	private Animator _animator;

	/// <summary>
	/// The collection initializer calls Add, so a repeated key here throws when the component is
	/// constructed.
	/// </summary>
	public DoryLipSyncController()
	{
		// map animation events to animations
		_animationEvents = new Dictionary<string, string>
		{
			{ "DX/Tank/LeapOutEffort_46", "dx_dory_102-346_LeapOut_dory" },
			{ "DX/Tank/LeapOutEffort_49", "dx_dory_102-349_LeapOut_dory" },
			{ "DX/Tank/LeapOutEffort_50", "dx_dory_102-350_LeapOut_dory" },
			{ "DX/Gameplay/CollideReact4_10", "dx_dory_102-150_Collide_dory" },
			{ "DX/Collect/First", "dx_dory_012-510_ConfirmCollect0_dory" },
			{ "DX/Gameplay/Collide2", "dx_dory_102-120_Collide_dory" },
			{ "DX/General/Idle4", "dx_dory_102-040_Idle_dory" },
			{ "DX/Tank/LeapOutEffort_47", "dx_dory_102-347_LeapOut_dory" },
			{ "DX/Gameplay/CollideReact4_07", "dx_dory_102-147_Collide_dory" },
			{ "DX/Gameplay/CollideReact4_03", "dx_dory_102-143_Collide_dory" },
			{ "DX/Tank/LeapOutOfWater", "dx_dory_102-310_LeapOut_dory" },
			{ "DX/Gameplay/CollideReact4_04", "dx_dory_102-144_Collide_dory" },
			{ "DX/Gameplay/Surprised1", "dx_dory_102-651_Surprised_dory" },
			{ "DX/Gameplay/Collide1", "dx_dory_102-110_Collide_dory" },
			{ "DX/08-PokersCove/CollideDory", "dx_dory_032-630_Collide_dory" },
			{ "DX/Gameplay/DangerNear1_2", "dx_dory_102-512_DangerNear_dory" },
			{ "DX/Collect/MiddleB", "dx_dory_012-540_ConfirmCollect_dory" },
			{ "DX/Gameplay/SpeedBoost3", "dx_dory_102-231_SpeedBoost_dory" },
			{ "DX/Gameplay/DangerNear2", "dx_dory_102-521_DangerNear_dory" },
			{ "DX/Collect/Final", "dx_dory_012-590_ConfirmFinal_dory" },
			{ "DX/Gameplay/CollideReact4_01", "dx_dory_102-141_Collide_dory" },
			{ "DX/Collect/Penultimate", "dx_dory_012-580_ConfirmPenultimate_dory" },
			{ "DX/Collect/MiddleA", "dx_dory_012-530_ConfirmCollect_dory" },
			{ "DX/General/Idle2", "dx_dory_102-020_Idle_dory" },
			{ "DX/Gameplay/Presence4", "dx_dory_102-020_Idle_dory" },
			{ "DX/Gameplay/CollideReact4_09", "dx_dory_102-149_Collide_dory" },
			{ "DX/Gameplay/CollideReact4_02", "dx_dory_102-142_Collide_dory" },
			{ "DX/Gameplay/DangerNear1_0", "dx_dory_102-510_DangerNear_dory" },
			{ "DX/Gameplay/CollideReact4_00", "dx_dory_102-140_Collide_dory" },
			{ "DX/Gameplay/DangerNear1_1", "dx_dory_102-511_DangerNear_dory" },
			{ "DX/Gameplay/SpeedBoost2", "dx_dory_102-230_SpeedBoost_dory" },
			{ "DX/12-KelpForest2/MomDad",	 "dx_dory_051-630_MomDad_dory" },
			{ "DX/Gameplay/SpeedBoost1", "dx_dory_102-211_SpeedBoost_dory" },
			{ "DX/Tank/LeapOutOfWaterC", "dx_dory_102-330_LeapOut_dory" },
			{ "DX/Tank/LeapOutOfWaterB", "dx_dory_102-320_LeapOut_dory" },
			{ "DX/Collect/MiddleC", "dx_dory_012-550_ConfirmCollect_dory" },
			{ "DX/Gameplay/Surprised0", "dx_dory_102-650_Surprised_dory" },
			{ "DX/Tank/LeapOutEffort_48", "dx_dory_102-348_LeapOut_dory" },
			{ "DX/Gameplay/Surprised2", "dx_dory_102-652_Surprised_dory" },
			{ "DX/Gameplay/CollideReact4_08", "dx_dory_102-148_Collide_dory" },
			{ "DX/ResultsSc/1Star", "dx_dory_103-010_1StarResultSc_dory" },
			{ "DX/ResultsSc/2Star", "dx_dory_103-020_2StarResultSc_dory" },
			{ "DX/ResultsSc/3Star", "dx_dory_103-030_3StarResultSc_dory" },

		};
	}

	// Use this for initialization
	void Start ()
	{
		// This stays null until Start runs, so PlayLipSync must not be called earlier.
		_animator = GetComponentInChildren<Animator> ();
	}

	/// <summary>
	/// The audio event is posted before the lookup, so an unmapped event still plays its sound and
	/// only the animation and an error log are affected.
	/// </summary>
	public void PlayLipSync(string fabricEventName)
	{
		// play event if one exists
		EventManager.Instance.PostEvent( fabricEventName );

		string animationName = string.Empty;
		// On a miss, TryGetValue leaves animationName at its default, and the else branch handles
		// that case.
		if ( _animationEvents.TryGetValue( fabricEventName, out animationName ))
		{
			// we handle animations here
			_animator.Play (animationName);
		}
		else
		{
			// An unmapped name is a data mismatch between the audio events and this table, so it
			// is logged as an error instead of being ignored.
			Debug.LogErrorFormat("The Fabric Event: {0} doesn't exist in DoryLipSyncController", fabricEventName );
		}
	}

	public void PlayLipSyncRandom( string[] fabricEvents )
	{
		// The integer Random.Range excludes its upper bound, so for 11 names the index is 0 to 10.
		// An empty array would give index 0 and fail.
		PlayLipSync( fabricEvents[ Random.Range( 0, fabricEvents.Length ) ] );
	}

}
