/*
 * Singleton panel that turns resource changes into floating texts and reveals them one at a time:
 * Emit clones the template into a queue, and Update activates the next clone each time the CD wait
 * runs out.
 */
using Components.Entities;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class FlotingTextPanel : UnitySingleton<FlotingTextPanel>
{
    public GameObject obj;
    public float CD;
    public float waiting;
    public Queue<GameObject> queue = new Queue<GameObject>();
    public void OnChangedResources(List<String> arr)
    {
        if (arr.Count > 0)
        {
            for (int i = 0; i < arr.Count; i++)
            {
                // Each entry needs at least three comma fields with an integer third; the second
                // is the label. "a,Wood,5" shows "Wood + 5", "a,Wood,-3" shows "Wood -3", and zero
                // shows only the label.
                string[] str = arr[i].Split(',');
                int sNum = int.Parse(str[2]);
                string fuhao = sNum > 0 ? " + " : " ";
                if (sNum == 0)
                {
                    str[2] = string.Empty;
                }
                FlotingTextPanel.Instance.Emit(str[1] + fuhao + str[2]);
            }
        }
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // With CD 0.3, three texts emitted in one frame appear about 0.3 seconds apart.
        if (waiting <= 0 && queue.Count > 0)
        {
            GameObject d = queue.Dequeue();
            d.SetActive(true);
            waiting = CD;
        }
        if (waiting > 0)
        {
            waiting -= Time.deltaTime;
        }
    }


    public void Emit(string content)
    {
        GameObject instanceObj = GameObject.Instantiate(obj, obj.transform.position, obj.transform.rotation);
        instanceObj.transform.parent = this.transform;
        instanceObj.transform.localScale = Vector3.one;
        instanceObj.GetComponent<Text>().text = content;
        queue.Enqueue(instanceObj);
    }
}
