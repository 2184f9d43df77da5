/*
 * Replaces the attached Text's content with text_ru in Awake, only when the system language is
 * Russian.
 */
using UnityEngine;
using UnityEngine.UI;


public class LocalizeText : MonoBehaviour
{
	public string text_ru;

	private void Awake()
	{
		if (Application.systemLanguage.ToString() == "Russian")
		{
			GetComponent<Text>().text = text_ru;
		}
	}
}
