/*
 * Unity component holding references to a car model's body, topper, wheel, fire and skid
 * transforms, typically assigned in the inspector.
 */
using UnityEngine;

public class CarPrefab : MonoBehaviour
{

	public Transform Chassis;
	public Transform HoodFront;
	public Transform HoodTop;
	public Transform TopperFront;
	public Transform TopperMiddle;
	public Transform TopperBack;
	public Transform TopperLarge;
	public Transform[] Wheels;
	public Transform[] Fires;
	public Transform[] Skids;

}
