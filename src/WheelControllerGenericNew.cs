/*
 * Holds vehicle status in static fields, which Start and OnDisable reset. It ends the level when
 * its trigger touches an object whose name contains "ParkingLot_". The name segment after the
 * first underscore selects completion, failure or out of time. Each end path sets the static
 * isLevelFinished so only the first takes effect. After a delay it hides the HUD, makes the
 * rigidbody kinematic and changes GameManager state. Revive undoes this and puts the vehicle back
 * into play.
 */
using UnityEngine;
using System.Collections;

public class WheelControllerGenericNew : MonoBehaviour
{
	private HUDMenuEventListner hud;
	/// <summary>
	/// Static, so every instance shares it; Start and Revive clear it.
	/// </summary>
	public  static bool isLevelFinished = false;

	public struct status
	{
		public int turn;
		public int indi;
		public bool seatbelt;
		public bool engine;
		public bool sportsMode;
		public bool isValid;
		public bool isjunction;
		public bool isHazard;
		public bool isWiper;
		public bool isIndiReq;
		public int lastIndi;
		public bool previsHigh;
		public bool previsUp;
		public bool curisHigh;
		public bool curisUp;
		public int speedLimit;
	}

	/// <summary>
	/// Awake sets it to zero and Revive halves it with integer division, so 7 becomes 3.
	/// </summary>
	public static int NumberOfHits;
	
	public static int NumberOfHitsAllowed;

	public static bool islevelCompleted;
	public GameObject Audioz;
	private int CurrentPoints;
	public static status curStatus;
	public static bool isFirstTime;
	public static bool checking;
	private bool setLane;
	private static System.Collections.Generic.Dictionary<string, int> ci;

	
	/// <summary>
	/// isValid, previsHigh, previsUp, curisHigh and curisUp are not reset here and keep earlier
	/// values; being static, the reset applies to every instance.
	/// </summary>
	void ini_Status()
	{
		curStatus.indi = 0;
		curStatus.turn = 0;
		curStatus.seatbelt = false;
		curStatus.engine = true;
		curStatus.sportsMode = false;
		curStatus.isIndiReq = false;
		curStatus.isWiper = false;
		curStatus.isHazard = false;
		curStatus.speedLimit = 0;
		curStatus.isjunction = false;
		checking = false;
		isFirstTime = true;
		curStatus.lastIndi = 0;
		setLane = true;
	}

	void OnDisable()
	{
		ini_Status ();
	}


	void Awake()
	{ 
		NumberOfHits = 0;
	}
	
	public void  muteAudio()
	{
		Audioz.SetActive(false);
	}
	
	public void unmuteAudio()
	{
		Audioz.SetActive(true);
	}
	
	
	void Start()
	{
		hud = FindObjectOfType<HUDMenuEventListner>();
		// Sets time scale back to 1, so gameplay runs at normal speed even if it was changed
		// before this object started.
		Time.timeScale = 1.0f;
		islevelCompleted = false;
		isLevelFinished = false;
		ini_Status ();
	}
	
	void LateUpdate()
	{
	}

	void OnCollisionEnter(Collision collision){}

	void OnTriggerEnter(Collider collisionInfo)
	{
		if ((GameManager.Instance.GetCurrentGameState() == GameManager.GameState.GAMEPLAY) && hud && collisionInfo.gameObject.name.Contains ("ParkingLot_")) {
			// Takes the segment after the first underscore, so "ParkingLot_Fail_2" gives "Fail";
			// any other segment matches no case and does nothing.
			switch(collisionInfo.gameObject.name.Split('_')[1]) {
				case "Complete":
					Debug.LogError("Complete");
					levelCompleted(1.0f);
					break;
				case "Fail":
					Debug.LogError("Fail");
					levelFailed(1.0f);
					break;
				case "OutOfTime":
					Debug.LogError("OutOfTime");
					levelOutofTime(1.0f);
					break;
			}
		}
	}

	void OnTriggerStay(Collider collisionInfo)
	{
	}
	
	void OnTriggerExit(Collider collisionInfo)
	{
	}

	public void levelOutofTime(float time)
	{
		if (!isLevelFinished) {
			isLevelFinished = true;
			// Invoke finds the method by name string, so renaming OutofTime, levelFail or
			// levelComplete silently stops these calls.
			Invoke ("OutofTime", time);
		}
	}

	public void levelFailed(float time)
	{
		if (!isLevelFinished) {
			isLevelFinished = true;
			Invoke ("levelFail", time);
		}
	}

	public void levelCompleted(float time)
	{
		if (!isLevelFinished) {
			isLevelFinished = true;
			Invoke ("levelComplete", time);
		}
	}

	void OutofTime () {
		SubMenusManager.Instance.DisableHud();
		removePhysics();
		GameManager.Instance.ChangeState(GameManager.SoundState.LEVELFAILSOUND, GameManager.GameState.LEVELOUTOFTIME);
	}

	void levelFail()
	{
		SubMenusManager.Instance.DisableHud();
		removePhysics();
		GameManager.Instance.ChangeState(GameManager.SoundState.LEVELFAILSOUND, GameManager.GameState.CRASHED);
	}

	void levelComplete()
	{
		SubMenusManager.Instance.DisableHud();
		removePhysics();
		GameManager.Instance.ChangeState(GameManager.SoundState.LEVELSUCCESSSOUND, GameManager.GameState.LEVELCOMPLETE);
	}

	public void removePhysics()
	{
		// A kinematic body is no longer moved by physics, so the vehicle holds still while the end
		// state shows.
		GetComponent<Rigidbody>().isKinematic = true;
	}

	public void addPhysics()
	{
		GetComponent<Rigidbody>().isKinematic = false;
	}

	public void Revive()
	{
		isLevelFinished = false;
		GameManager.Instance.ChangeState(GameManager.GameState.GAMEPLAY);
		SubMenusManager.Instance.EnableHud();
		NumberOfHits = NumberOfHits / 2;
		Respawn();

	}
			
	public void Respawn()
	{	
		removePhysics();
		// Physics comes back after 0.3 seconds through the coroutine below.
		StartCoroutine(AddPhysicsWithDelay());
	}

	IEnumerator AddPhysicsWithDelay()
	{
		yield return new WaitForSeconds(0.3f);
		addPhysics();
	}

	/// <summary>
	/// Blinks the child renderers off and on three times at 0.2-second steps, about one second in
	/// all, then turns physics back on.
	/// </summary>
	IEnumerator RespawnEffect()
	{
		EnableMeshRendererInChildren(false);
		yield return new WaitForSeconds(0.2f);
		EnableMeshRendererInChildren(true);
		yield return new WaitForSeconds(0.2f);
		EnableMeshRendererInChildren(false);
		yield return new WaitForSeconds(0.2f);
		EnableMeshRendererInChildren(true);
		yield return new WaitForSeconds(0.2f);
		EnableMeshRendererInChildren(false);
		yield return new WaitForSeconds(0.2f);
		EnableMeshRendererInChildren(true);
		
		addPhysics();
	}

	void EnableMeshRendererInChildren(bool enable)
	{
		// Finds renderers on this object and its active children; the skinned pass below covers
		// animated meshes.
		MeshRenderer[] meshRendererComponents = transform.GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer meshRenderer in meshRendererComponents) {
			meshRenderer.enabled = enable;
		}

		SkinnedMeshRenderer[] skinnedMeshRendererComponents = transform.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach (SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshRendererComponents) {
			skinnedMeshRenderer.enabled = enable;
		}
	}
	
	public void AddPoints(int points)
	{
		CurrentPoints = CurrentPoints + points;
	}
	
	public bool PointBaseLevelComplete()
	{
		// Compares with RequirePoints read through GameManager's Gameplayscript. CurrentPoints
		// changes only in AddPoints, so it keeps growing for this object's lifetime.
		return CurrentPoints >= GameManager.Instance.gameplayScript.levelManager.levelData.RequirePoints;
	}
}
