/*
 * A caller such as a UI button passes a number from 1 to 28, and the matching object from g1 to
 * g28 is flipped between active and inactive. Despite its name, removeObject destroys nothing, so
 * a second call with the same number brings the object back.
 */
using UnityEngine;

public class Testing : MonoBehaviour
{

	public GameObject g1;
	public GameObject g2;
	public GameObject g3;
	public GameObject g4;
	public GameObject g5;
	public GameObject g6;
	public GameObject g7;
	public GameObject g8;
	public GameObject g9;
	public GameObject g10;
	public GameObject g11;
	public GameObject g12;
	public GameObject g13;
	public GameObject g14;
	public GameObject g15;
	public GameObject g16;
	public GameObject g17;
	public GameObject g18;
	public GameObject g19;
	public GameObject g20;
	public GameObject g21;
	public GameObject g22;
	public GameObject g23;
	public GameObject g24;
	public GameObject g25;
	public GameObject g26;
	public GameObject g27;
	public GameObject g28;

	/// <summary>
	/// Only one branch runs for each call: num 5 turns g5 off if it was active and on if it was
	/// not. Zero, negative numbers and anything above 28 match no branch and leave every object
	/// unchanged.
	/// </summary>
	public void removeObject(int num){
		if(num == 1){
			// activeSelf is the object's own flag, so a child stays hidden under an inactive
			// parent even after its flag is turned back on.
			g1.SetActive(!g1.activeSelf);
		}else if(num == 2){
			g2.SetActive(!g2.activeSelf);
		}else if(num == 3){
			g3.SetActive(!g3.activeSelf);
		}else if(num == 4){
			g4.SetActive(!g4.activeSelf);
		}else if(num == 5){
			g5.SetActive(!g5.activeSelf);
		}else if(num == 6){
			g6.SetActive(!g6.activeSelf);
		}else if(num == 7){
			g7.SetActive(!g7.activeSelf);
		}else if(num == 8){
			g8.SetActive(!g8.activeSelf);
		}else if(num == 9){
			g9.SetActive(!g9.activeSelf);
		}else if(num == 10){
			g10.SetActive(!g10.activeSelf);
		}else if(num == 11){
			g11.SetActive(!g11.activeSelf);
		}else if(num == 12){
			g12.SetActive(!g12.activeSelf);
		}else if(num == 13){
			g13.SetActive(!g13.activeSelf);
		}else if(num == 14){
			g14.SetActive(!g14.activeSelf);
		}else if(num == 15){
			g15.SetActive(!g15.activeSelf);
		}else if(num == 16){
			g16.SetActive(!g16.activeSelf);
		}else if(num == 17){
			g17.SetActive(!g17.activeSelf);
		}else if(num == 18){
			g18.SetActive(!g18.activeSelf);
		}else if(num == 19){
			g19.SetActive(!g19.activeSelf);
		}else if(num == 20){
			g20.SetActive(!g20.activeSelf);
		}else if(num == 21){
			g21.SetActive(!g21.activeSelf);
		}else if(num == 22){
			g22.SetActive(!g22.activeSelf);
		}else if(num == 23){
			g23.SetActive(!g23.activeSelf);
		}else if(num == 24){
			g24.SetActive(!g24.activeSelf);
		}else if(num == 25){
			g25.SetActive(!g25.activeSelf);
		}else if(num == 26){
			g26.SetActive(!g26.activeSelf);
		}else if(num == 27){
			g27.SetActive(!g27.activeSelf);
		}else if(num == 28){
			// The last branch covers g28; adding an object means adding both a field and a branch.
			g28.SetActive(!g28.activeSelf);
		}
	}
}
