/*
 * Finds the object named HeroCube at start and keeps it and its HeroScript component.
 */
using System;
using UnityEngine;

public class CameraScript : MonoBehaviour {
	public GameObject hero;
	public System.Object hs;
	public CameraScript(){}
	public void Start(){
		hero = GameObject.Find("HeroCube");
		hs = hero.GetComponent("HeroScript");
	}
	public void Update () {

	}
}
