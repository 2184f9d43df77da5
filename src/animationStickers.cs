/*
 * Swaps a UI Image to a random sprite from the given list every 0.7 seconds once
 * InitializeAnimation runs, looping until the object is disabled or destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

public class animationStickers : MonoBehaviour {
    // Use this for initialization
    void Start() {
    }

    public void InitializeAnimation(List<Sprite> InSpList) {
        StartCoroutine(coroSP(InSpList));
    }

    IEnumerator coroSP(List<Sprite> InSp) {
        while (true){
            yield return new WaitForSeconds(0.7f);
            GetComponent<Image>().sprite = InSp.RandomElement();}
    }

    // Update is called once per frame
    void Update() {
	
    }
}
