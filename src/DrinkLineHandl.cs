using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DrinkLineHandl : MonoBehaviour
{
    public List<Sprite> SpList;
    public float stepSecond;

    public  SpriteRenderer spRender;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(coroChange());
    }

    IEnumerator coroChange()
    {
        int index = 0;
        while (true)
        {
            // Throws if SpList is empty; the sprites cycle forever at stepSecond intervals until
            // the object is disabled.
            spRender.sprite = SpList[index];
            index++;
            if (index>= SpList.Count)
            {
                index = 0;
            }
            yield return new WaitForSeconds(stepSecond);
        }
    }

    

    // Update is called once per frame
    void Update()
    {
        
    }
}
