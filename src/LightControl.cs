/*
 * At start, picks one of two color sets for the three lights with even chance: Range(0, 2) gives
 * 0, which uses color11/21/31, or 1, which uses color12/22/32.
 */
using System;
using UnityEngine;


// 라이트 조절.

public class LightControl : MonoBehaviour {

	[Header("Light Game Object")]
	public GameObject light01;
	public GameObject light02;
	public GameObject light03;

	public Color color11, color21, color31, color12, color22, color32;
	


	private int randomNumber;

	

	private void Start () {
		 randomNumber = UnityEngine.Random.Range (0, 2);
		 if (randomNumber == 0) {
			 light01.GetComponent<Light>().color = color11;
			 light02.GetComponent<Light>().color = color21;
			 light03.GetComponent<Light>().color = color31;
		 }else {
			 light01.GetComponent<Light>().color = color12;
			 light02.GetComponent<Light>().color = color22;
			 light03.GetComponent<Light>().color = color32;
		 }

	}
	
}
