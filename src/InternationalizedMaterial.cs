/*
 * Picks this renderer's material once, at start, by the saved language index.
 */
using UnityEngine;

public class InternationalizedMaterial : MonoBehaviour
{
	public Material[] MaterialsIndexedByLanguage;

	private void Start()
	{
		GetComponent<Renderer>().material = MaterialsIndexedByLanguage[SaveData.Instance.LanguageIndex];
	}
}
