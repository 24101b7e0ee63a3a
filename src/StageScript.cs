/*
 * Sets up a stage's bounding walls. On Start it moves the four walls to positions for the current
 * screen ratio and adds a second copy of each wall just outside it. After half a second it records
 * the floor and roof heights from the bottom and top wall colliders. IsBackWall reports whether a
 * point lies over an object on the BackWall layer.
 */
using UnityEngine;
using System.Collections;

public class StageScript : MonoBehaviour {
	public GameObject OutterWallPrefab;
	public GameObject bottomWall;
	public GameObject topWall;
	public GameObject leftWall;
	public GameObject rightWall;
	/// <summary>
	/// The narrow and ipad positions are local positions. A value left at Vector3.zero means the
	/// wall keeps its prefab position for that screen ratio.
	/// </summary>
	public Vector3 narrowTopWallPOS;
	public Vector3 narrowBottomWallPOS;
	public Vector3 narrowLeftWallPOS;
	public Vector3 narrowRightWallPOS;
	public Vector3 ipadTopWallPOS;
	public Vector3 ipadBottomWallPOS;
	public Vector3 ipadLeftWallPOS;
	public Vector3 ipadRightWallPOS;
	public StageID stageID = StageID.None;
	public Vector3 defaultSpawnPos = new Vector3(0, 0, -0.5f);
	private float outterWallMoveAmount = 0.1f;
	public float floorY {get; private set;}
	public float roofY {get; private set;}
	
	protected virtual void Awake() {
	}
	
	// Use this for initialization
	protected virtual void Start () {		
		if (bottomWall == null) {
			Debug.LogError("Bottom Wall Reference missing!");
		}
		// Walls are repositioned before the outer walls are created, because each copy takes its
		// position from its wall's current local position.
		SetWallLocations();
		CreateOutterWalls();
		// Until these coroutines finish after 0.5 s, floorY and roofY read as 0.
		StartCoroutine(SetFloorYSoon());
		StartCoroutine(SetRoofYSoon());
	}
	
	private void SetWallLocations() {
		if (GameModel.screenRatio == ScreenRatio.Narrow) {
			if (topWall != null && narrowTopWallPOS != Vector3.zero) {
				topWall.transform.localPosition = narrowTopWallPOS;
			}
			if (bottomWall != null && narrowBottomWallPOS != Vector3.zero) {
				bottomWall.transform.localPosition = narrowBottomWallPOS;
			}
			if (leftWall != null && narrowLeftWallPOS != Vector3.zero) {
				leftWall.transform.localPosition = narrowLeftWallPOS;
			}
			if (rightWall != null && narrowRightWallPOS != Vector3.zero) {
				rightWall.transform.localPosition = narrowRightWallPOS;
			}
		}
		else if (GameModel.screenRatio == ScreenRatio.iPad) {
			if (topWall != null && ipadTopWallPOS != Vector3.zero) {
				topWall.transform.localPosition = ipadTopWallPOS;
			}
			if (bottomWall != null && ipadBottomWallPOS != Vector3.zero) {
				bottomWall.transform.localPosition = ipadBottomWallPOS;
			}
			if (leftWall != null && ipadLeftWallPOS != Vector3.zero) {
				leftWall.transform.localPosition = ipadLeftWallPOS;
			}
			if (rightWall != null && ipadRightWallPOS != Vector3.zero) {
				rightWall.transform.localPosition = ipadRightWallPOS;
			}
		}
	}
	
	protected virtual IEnumerator SetFloorYSoon() {
		yield return new WaitForSeconds(0.5f);
		// floorY is the top face of the bottom wall: a wall at y = -2 with a collider 0.4 high
		// gives -1.8.
		floorY = bottomWall.transform.position.y + bottomWall.GetComponent<BoxCollider>().size.y / 2;
	}
	
	protected virtual IEnumerator SetRoofYSoon() {
		yield return new WaitForSeconds(0.5f);
		// roofY is the bottom face of the top wall, the mirror image of floorY.
		roofY = topWall.transform.position.y - topWall.GetComponent<BoxCollider>().size.y / 2;
	}
	
	// Update is called once per frame
	protected virtual void Update () {
		
	}
	
	protected virtual void CreateOutterWalls() {
		GameObject bottomFar = Instantiate(OutterWallPrefab) as GameObject; 
		// Each outer wall copies its wall's collider size and parent and sits outterWallMoveAmount
		// (0.1) further out: below the bottom wall, above the top wall, left of the left wall and
		// right of the right wall.
		bottomFar.GetComponent<BoxCollider>().size = bottomWall.GetComponent<BoxCollider>().size;
		bottomFar.transform.parent = bottomWall.transform.parent;
		Vector3 newPos = bottomWall.transform.localPosition;
		newPos.y -= outterWallMoveAmount;
		bottomFar.transform.localPosition = newPos;
		
		GameObject topFar = Instantiate(OutterWallPrefab) as GameObject; 
		topFar.GetComponent<BoxCollider>().size = topWall.GetComponent<BoxCollider>().size;
		topFar.transform.parent = topWall.transform.parent;
		newPos = topWall.transform.localPosition;
		newPos.y += outterWallMoveAmount;
		topFar.transform.localPosition = newPos;
		
		GameObject leftFar = Instantiate(OutterWallPrefab) as GameObject; 
		leftFar.GetComponent<BoxCollider>().size = leftWall.GetComponent<BoxCollider>().size;
		leftFar.transform.parent = leftWall.transform.parent;
		newPos = leftWall.transform.localPosition;
		newPos.x -= outterWallMoveAmount;
		leftFar.transform.localPosition = newPos;
		
		GameObject rightFar = Instantiate(OutterWallPrefab) as GameObject; 
		rightFar.GetComponent<BoxCollider>().size = rightWall.GetComponent<BoxCollider>().size;
		rightFar.transform.parent = rightWall.transform.parent;
		newPos = rightWall.transform.localPosition;
		newPos.x += outterWallMoveAmount;
		rightFar.transform.localPosition = newPos;
	}
	
	
	public bool IsBackWall (Vector3 iPos) {
		bool isBackWall = false;
		// The probe is moved to z = 1, so a touch at (2, 3, -5) is tested at (2, 3, 1). Any
		// collider on the BackWall layer within 0.01 of that point makes the result true.
		iPos.z = 1;
		
		var colliders = Physics.OverlapSphere(iPos, 0.01f);
		for (int i = 0; i < colliders.Length; i++) {
			GameObject colliderGO = colliders[i].gameObject;
			if (colliderGO.layer == (int)Layer.BackWall) {
				isBackWall = true;
				break;
			}
		}
		return isBackWall;
	}
}
