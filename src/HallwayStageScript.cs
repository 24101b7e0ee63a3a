/*
 * Hallway stage whose only member is a fixed stage position offset.
 */
using UnityEngine;

public class HallwayStageScript : StageScript
{
	private Vector3 STAGE_POS = new Vector3(0, -0.297f, 0);
}
