/*
 * Each button passes a number from 1 to 7 to CloseOpen, which flips whether that object is active.
 * Any other number does nothing, and a second click restores the first state.
 */
using UnityEngine;

public class TestDrawCall : MonoBehaviour
{

	public GameObject go1;
	public GameObject go2;
	public GameObject go3;
	public GameObject go4;

	public GameObject go5;
	public GameObject go6;
	public GameObject go7;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void CloseOpen(int a){
		if(a == 1){
			go1.SetActive(!go1.activeSelf);
		}else if(a==2){
			go2.SetActive(!go2.activeSelf);
		}else if(a==3){
			go3.SetActive(!go3.activeSelf);
		}else if(a==4){
			go4.SetActive(!go4.activeSelf);
		}else if(a==5){
			go5.SetActive(!go5.activeSelf);
		}else if(a==6){
			go6.SetActive(!go6.activeSelf);
		}else if(a==7){
			go7.SetActive(!go7.activeSelf);
		}

	}
}
