/*
 * Sends the NPC to cover when the action is enabled. It drops aim and crouch, asks the cover
 * lookup for a hash and a spot, and runs there at evade speed with a full round of shots. Act does
 * nothing each frame.
 */
using System;
using System.Collections;
using EnemyAI;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Find Cover")]
public class FindCoverAction : Action
{
	public override void Act(StateController controller)
	{
	}

	public override void OnEnableAction(StateController controller)
	{
		controller.focusSight = false;
		controller.enemyAnimation.AbortPendingAim();
		controller.enemyAnimation.anim.SetBool("Crouch", false);
		ArrayList bestCoverSpot = controller.coverLookup.GetBestCoverSpot(controller);
		Vector3 spot = (Vector3)bestCoverSpot[1];
		// A spot of positiveInfinity means no spot was found, so the agent holds its position.
		if (object.Equals(spot, Vector3.positiveInfinity))
		{
			controller.nav.destination = controller.transform.position;
			return;
		}

		// Switches only to a spot nearer the target than the current one (for example, squared
		// distances of 36 against 100) that is not within nearRadius of another spot.
		if ((controller.personalTarget - spot).sqrMagnitude < (controller.personalTarget - controller.CoverSpot).sqrMagnitude && !controller.IsNearOtherSpot(spot, controller.nearRadius))
		{
			controller.coverHash = (int)bestCoverSpot[0];
			controller.CoverSpot = spot;
		}

		controller.nav.destination = controller.CoverSpot;
		controller.nav.speed = controller.generalStats.evadeSpeed;
		controller.variables.currentShots = controller.variables.shotsInRound;
	}
}
