/*
 * Shared, lazily created object that sets a named bool parameter on a given Animator to true.
 */
using UnityEngine;

public class AnimController  {

	public AnimController ()
	{

	}

	// 单列模式
	static AnimController mInstance = null;

	public static AnimController Instance{
		get{ 
			if (mInstance == null) {

				mInstance = new AnimController();
			}
			return mInstance;
		}

	}


	public void PlayAnim(Animator ator,string str){
	
		// Nothing here resets the parameter to false.
		ator.SetBool (str, true);
	
	}


	
}
