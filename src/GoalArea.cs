/*
 * Runs a bus stop. When a VEHICLE-tagged body stands still in the trigger, it freezes that body,
 * finds the passengers for this stop and sets each one's MovePerson state in turn. Update watches
 * the last passenger; when it reports "inbus" or "done", the bus is released and GameManager's
 * dropingMode flips. Each finished drop lowers the current level until zero pushes victory.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GoalArea : MonoBehaviour {

	bool stopFired;
	public GameObject[] personsArray;
	private MovePerson lastPersonScript = null;
	private GameObject bus;
	private string stageName;
	private PersonController controller;
	
	// Use this for initialization
	void Start () {
		stopFired = false ;
		
		// SAVE THE NAME
		stageName = transform.parent.name;
		// Passengers under the parent are tagged with the parent's name, which is the tag searched
		// for when picking up at this stop.
		foreach( Transform child in transform.parent.Find("Passengers") )
		{
			child.tag = stageName;
		}
	
	if(Singleton<GameManager>.Instance)
	{		
		Singleton<GameManager>.Instance.busCanMove = true; 
		Singleton<GameManager>.Instance.dropingMode = false;
	}
		
	}
	
	void OnTriggerEnter (Collider other) {
		
	}

	void OnTriggerExit (Collider other) {
	if (other.gameObject.tag == "VEHICLE")
	{	
		stopFired = false ;
	}
	}
	
	
	void OnTriggerStay (Collider other) {
	// A stop acts only when its kind matches the mode. In drop mode the stage name must contain
	// the current level followed by END, e.g. level 2 needs "2END". Otherwise only stages without
	// END act.
	if (other.gameObject.tag == "VEHICLE" )
	{	
		
		// CHECK STAGE IF IS TO DROP OR PICK UP
		if ( (Singleton<GameManager>.Instance.dropingMode && stageName.Contains(Singleton<GameManager>.Instance.GetCurrentLevel()+"END") )  || ( ( !Singleton<GameManager>.Instance.dropingMode && !stageName.Contains("END") )) )
		{
			// CHECK IF BUS IS STOPED
			if (other.gameObject.rigidbody.velocity.magnitude < 0.1f && !stopFired ) {
				// stopFired makes the stop fire once; it resets only when the vehicle leaves the
				// trigger.
				stopFired = true ;
				// At an END stop, the search uses FINALSTAGE, the tag movePerson gave each
				// passenger when it was picked up.
				personsArray = GameObject.FindGameObjectsWithTag( stageName.Contains("END") ? "FINALSTAGE" : stageName );
				lastPersonScript = null;
				
				if( personsArray.Length > 0 ) {
					
					// Only the last array entry is watched in Update, since people are animated in
					// array order.
					lastPersonScript = personsArray[personsArray.Length - 1].GetComponent("MovePerson") as MovePerson;
					bus = other.gameObject ;

					bus.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ|
												RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
					string	stateAnim =  "pickup";

					if( stageName.Contains("END") ){
						stateAnim =  "dropdown" ;
					}
					else
					{	// PICK UP
						GameObject theMap = GameObject.FindGameObjectWithTag("MAP");
						MiniMapScript mapController = (MiniMapScript) theMap.GetComponent("MiniMapScript");
						// The fifth character of the stage name is read as a one-based digit; e.g.
						// a 3 there hides minimap person 2.
						mapController.hidePerson( int.Parse(stageName.Substring(4,1))-1 );
						
					}

					print(stateAnim);
					
					setState( stateAnim  );
				}
			}
		}
	}
	}
	
	void Update () {
	if (lastPersonScript)
	{
		if ( Singleton<GameManager>.Instance.busCanMove == false && lastPersonScript.state == "inbus" )
		{
			Singleton<GameManager>.Instance.busCanMove = true;
			lastPersonScript.state = "idle";
			
			bus.rigidbody.constraints = RigidbodyConstraints.None;
			lastPersonScript = null ;
			Singleton<GameManager>.Instance.dropingMode = true;
		}
		else
		{
			// DONE !!!
			if ( Singleton<GameManager>.Instance.busCanMove == false && lastPersonScript.state == "done" )
			{
				Singleton<GameManager>.Instance.busCanMove = true;
				lastPersonScript = null ;
				// Each drop lowers the current level by one; reaching zero or below pushes victory
				// without unfreezing the bus.
				Singleton<GameManager>.Instance.SetCurrentLevel( Singleton<GameManager>.Instance.GetCurrentLevel()-1 );
				Singleton<GameManager>.Instance.dropingMode = false;
				
				if (Singleton<GameManager>.Instance.GetCurrentLevel() <= 0)
				{
					gameComplete();//display gameOver score
				}
				else{
					bus.rigidbody.constraints = RigidbodyConstraints.None;
				}
			}
		}
		
	}
	
	}
	
	void OnDestroy()
	{
	if (bus)
		{
			bus.rigidbody.constraints = RigidbodyConstraints.None;
		}
	}

	void setState( string state )
	{
		movePerson( 0 , state );
		Singleton<GameManager>.Instance.busCanMove = false ;
	}

	/// <summary>
	/// Recursive with WaitCoroutine: each call animates the person at count and schedules count + 1
	/// after 0.5 s, ending past the array end. With 3 people, indices 0, 1 and 2 start at 0, 0.5
	/// and 1.0 s.
	/// </summary>
	void movePerson( int count , string state )
	{
	
		if( count < personsArray.Length)
		{
			personsArray[count].tag = "FINALSTAGE";
			MovePerson animatedPerson = personsArray[count].GetComponent( "MovePerson" ) as MovePerson;
			print(personsArray[count].name);
			animatedPerson.state = state;
			StartCoroutine(WaitCoroutine(count , state));
		}
	}
	
	void gameComplete(){
	    Singleton<GameManager>.Instance.accelerating = false;
		Singleton<GameManager>.Instance.IncrementLevel();
        Singleton<GameManager>.Instance.stateManager.PushState(Singleton<GameManager>.Instance.gameStates.victory);
	}
	
	IEnumerator WaitCoroutine(int c , string s )
	{
	 	yield return new WaitForSeconds(0.5f);
		c++;
		movePerson( c , s );
	}
	
}
