/*
 * Drains a fuel gauge by about one unit per second while the rigidbody moves faster than 1 unit
 * per second. Below 1 it refills to 100, raises the shared static bikeTimer flag and opens a
 * refuel window. An interstitial is requested after one second, and the continue button replaces
 * the text after three seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class BikeFuel : MonoBehaviour
{
	
	public Rigidbody vehicleRB;
	public static bool bikeTimer = false;
	public Slider fuelSlider;
	public GameObject refuelWindow;
	public GameObject refuelContinueButton;
	public GameObject refuelText;
	
		
	private float vehicleSpeed;
	private bool outOfFuel;
	private float fuelLevel = 100;
		
	void Update ()
	{
		vehicleSpeed = vehicleRB.velocity.magnitude;
		if ((vehicleSpeed > 1) && (fuelLevel > 0)) {
			fuelLevel -= Time.deltaTime;
			if (fuelLevel % 2 == 0) {
				fuelLevel -= 2;
			}
		}
		// Because the refill and the window opening happen in the same frame, and outOfFuel is
		// cleared at once, the window opens once for each emptying.
		if (fuelLevel < 1) {
			fuelLevel = 100;
			outOfFuel = true;
			bikeTimer = true;
		}
		fuelSlider.value = fuelLevel;
		if (outOfFuel) {
			outOfFuel = false;
			refuelContinueButton.SetActive (false);
			refuelText.SetActive (true);
			refuelWindow.SetActive (true);
			StartCoroutine (waitAndLoadInterStitial ());
			StartCoroutine (waitAndActiveFuelContinueButton ());
					
		}
	}
		
	IEnumerator waitAndLoadInterStitial ()
	{
		yield return new WaitForSeconds (1.0f);
		Singleton<GameManager>.Instance.interStitialCheck = true;
		Singleton<GameManager>.Instance.showInterstitial ();
	}
		
	IEnumerator waitAndActiveFuelContinueButton ()
	{
		yield return new WaitForSeconds (3.0f);
		refuelText.SetActive (false);
		refuelContinueButton.SetActive (true);
	}
		
	public void fuelCOntinueButton ()
	{
		refuelWindow.SetActive (false);
		bikeTimer = false;
	}
}
