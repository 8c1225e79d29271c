/*
 * Drives the on-foot player's Animator parameters, melee hit colliders and health. Animation
 * events switch the hand and foot colliders on and off. Movement calls pick parameters according
 * to the animator's CombatMode flag. Damage lowers health and updates the health bar on the parent
 * EnemyLocator; at zero it plays Death, calls GameOver and destroys the object.
 */
using UnityEngine;

public class PlayerCtrl : MonoBehaviour {


	/// <summary>
	/// Fetched in Awake; StartIdle fetches it again if it is still null.
	/// </summary>
	public Animator myAnim;
	private bool isDead;
	private EnemyLocator HealthBar;

	public SphereCollider RightHandCollider;
	public SphereCollider LeftHandCollider;

	public SphereCollider RightFootCollider;
	public SphereCollider LeftFootCollider;

	/// <summary>
	/// Weapon index fed to the IdleType, WalkType and RunType animator floats; set by
	/// SwitchMyWeapon and ChangePlayerMode.
	/// </summary>
	public int ShootTypeIndex = 0; // 0 = riffle or any , 1 = assault , 2 = rocket
	public int WalkTypeIndex = 0; // 0 = riffle or any , 1 = assault , 2 = rocket
	public int RunTypeIndex = 0; // 0 = riffle or any , 1 = assault , 2 = rocket

	public bool CombatMode = false;
	public float totalHealth = 100;
	void Awake()
	{
		myAnim = GetComponent<Animator> ();
	}
	// Use this for initialization
	void Start () {
		HealthBar = GetComponentInParent<EnemyLocator> ();

		// Hit colliders stay off except between each pair of Active and Disable animation events.
		RightHandCollider.enabled = false;
		LeftHandCollider.enabled = false;
		LeftFootCollider.enabled = false;
		RightFootCollider.enabled = false;
	}
	public bool getDeathInfo()
	{
		return isDead;
	}
	public void Damage(float dmg)
	{

		Debug.Log ("Player ko Damage : " + dmg);
		if (!isDead) {
			totalHealth -= dmg;
		}

		// Death fires once health reaches 0 or below; the isDead guard keeps later hits from
		// repeating game over.
		if (totalHealth <= 0 && !isDead) {
			totalHealth = 0;
			isDead = true;
			PlayerDead ();
			if (HealthBar)
				HealthBar.DestroyHealthBar ();
		}

		// The bar fraction assumes 100 maximum health: 100 minus 30 damage leaves 70, giving 0.7,
		// and at death it is 0.
		float t = (totalHealth / 100);

		if (HealthBar) {
			HealthBar.updateBarValue (t);
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
	public void PunchRightEventDisable()
	{
		print ("Punch Right Disable");
		RightHandCollider.enabled = false;
	}
	public void PunchRightEventActive()
	{
		print ("Punch Right Active");
		RightHandCollider.enabled = true;
	}

	public void PunchLeftEventDisable()
	{
		print ("Punch Left Disable");
		LeftHandCollider.enabled = false;
	}
	public void PunchLeftEventActive()
	{
		print ("Punch Left Active");
		LeftHandCollider.enabled = true;
	}

	public void KickLeftEventActive()
	{
		LeftFootCollider.enabled = true;
	}
	public void KickLeftEventDisable()
	{
		LeftFootCollider.enabled = false;
	}

	public void KickRightEventActive()
	{
		RightFootCollider.enabled = true;
	}
	public void KickRightEventDisable()
	{
		RightFootCollider.enabled = false;
	}
	public void BatEventActive()
	{
	}
	public void BatEventDisactive()
	{
	}


	public void evade()
	{
		myAnim.SetTrigger ("Evading");
	}
	/// <summary>
	/// Unlike PlayerDead, this removes the bar and the object at once without calling GameOver.
	/// </summary>
	public void Detach()
	{
		if (myAnim) {
			myAnim.Rebind ();
		}
		HealthBar.DestroyHealthBar ();
		Destroy (this.gameObject);
	}
	public void PlayerDead()
	{
		if (myAnim) {
			// Rebind resets the animator to its default state before the Death trigger is set.
			myAnim.Rebind ();
			myAnim.SetTrigger ("Death");
		}
		UIManager manager = FindObjectOfType<UIManager> ();
		manager.GameOver ();
		// The two-second delay gives the Death animation time to play.
		Destroy (this.gameObject,2);
	}


	public void StartIdle(float currentSpeed)
	{


		if (myAnim == null)
		{
			myAnim = GetComponent<Animator>();
		}


		// Branches on the animator's CombatMode bool, which ChangePlayerMode sets from the field.
		if (myAnim.GetBool ("CombatMode"))
		{
			if (myAnim.GetFloat ("CombatType") != 0) {
				// CombatType values used here are 0 idle, 1 walk, 2 run and 3 shooting.
				myAnim.SetFloat ("CombatType", 0); // at idle
				myAnim.ResetTrigger ("Evading");
			}
			if (myAnim.GetFloat ("IdleType") != ShootTypeIndex) {
				myAnim.SetFloat ("IdleType", ShootTypeIndex);
			}
		} else {


			// MeleeType is reset to 0 unless it already equals currentSpeed.
			if (myAnim.GetFloat ("MeleeType") != currentSpeed ){
				myAnim.SetFloat ("MeleeType", 0);
			}
				

			if (myAnim.GetBool ("Melee")) {
				myAnim.SetBool ("Melee", false);
				myAnim.ResetTrigger ("Evading");
			}
		}
	}
	public void StartWalking(float currentSpeed)
	{
		if (myAnim.GetBool ("CombatMode")) {
			myAnim.SetFloat ("CombatType", 1);
			myAnim.SetFloat("WalkType", ShootTypeIndex);

		} else {
			myAnim.SetFloat ("MeleeType", currentSpeed);
			if (!myAnim.GetBool ("Melee")) {
				myAnim.SetBool ("Melee", true);
			}
		}
	}
	public void StartRunning(float currentSpeed)
	{
		if (myAnim.GetBool ("CombatMode")) {
			myAnim.SetFloat ("CombatType", 2);
			myAnim.SetFloat ("RunType", ShootTypeIndex);
		} else {

			myAnim.SetFloat ("MeleeType", currentSpeed);
			if (!myAnim.GetBool ("Melee")) {
				myAnim.SetBool ("Melee", true);
			}
		}
	}
	/// <summary>
	/// index goes straight to the ShootType animator float, while w becomes ShootTypeIndex for the
	/// later Idle, Walk and Run type floats.
	/// </summary>
	public void SwitchMyWeapon(int index,int w)
	{

		myAnim.SetFloat ("ShootType", index);
		ShootTypeIndex = w;
	}
	public void shoot(bool shoot)
	{
		print ("Shooooting");
		if (shoot) {
			myAnim.SetFloat ("CombatType", 3);
		} else {
			myAnim.SetFloat ("CombatType", 0); // back at idle
		}
			if (ShootTypeIndex > 0) {
		}
	}
	public void ChangePlayerMode(int index,int w)
	{
		CombatMode = !CombatMode;
		ShootTypeIndex = w;

		// Rebind resets every animator parameter, so CombatMode and the idle bools are set again
		// after it.
		myAnim.Rebind ();
			myAnim.SetBool ("CombatMode", CombatMode);

		if (CombatMode) {
			myAnim.SetFloat ("ShootType", index);
			myAnim.SetBool ("IdleCombat", true);
			myAnim.SetBool ("IdleMelee", false);
		} else {
			myAnim.SetBool ("IdleMelee", true);
			myAnim.SetBool ("IdleCombat", false);
		}
	}
	public bool getPlayerMode()
	{
		return CombatMode;
	}
	/// <summary>
	/// Re-applies the idle bools from CombatMode without toggling it.
	/// </summary>
	public void ChangeMode()
	{
		if (CombatMode) {

			myAnim.SetBool ("IdleCombat", true);
			myAnim.SetBool ("IdleMelee", false);

		} else {
			myAnim.SetBool ("IdleMelee", true);
			myAnim.SetBool ("IdleCombat", false);
		}
	}
	public void punch(bool p)
	{
		myAnim.SetBool ("Punch",p);
	}
	public void kick(bool k)
	{
		myAnim.SetBool ("Kick", k);
	}
		


}
