/*
 * Every frame copies material1's properties onto the first material of the SkinnedMeshRenderer on
 * this object's first child.
 */
using UnityEngine;

public class PlayerChange : MonoBehaviour
{

	public Material material1;
	public Material material2;
	public Material material3;

	int Changeid;

	private void Update()
	{
        gameObject.transform.GetChild(0).gameObject.GetComponent<SkinnedMeshRenderer>().materials[0].CopyPropertiesFromMaterial(material1);
	}
}
