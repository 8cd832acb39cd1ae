/*
 * Queues floating combat-text clones and shows them one at a time on a timer. Each Emit method
 * clones one of three templates under this object, sets its Text and enqueues it. FixedUpdate
 * activates the oldest queued clone once the countdown has run out, then restarts the countdown at
 * CD.
 */
using UnityEngine;
using System.Collections;
using Components.Enumerations;
using UnityEngine.UI;
using System.Collections.Generic;

public class FightFloting : MonoBehaviour
{
	[SerializeField][Header("模板")]
	public GameObject Add;
	[SerializeField][Header("模板")]
	public GameObject Sub;
	[SerializeField][Header("模板")]
	public GameObject Crit;
	
	[SerializeField][Header("时间")]
	public float CD;//漂浮显示间隔
	[HideInInspector]
	public float waiting;
    public Queue<GameObject> queue = new Queue<GameObject>();   //存储伤害文字


	// Use this for initialization
	void Start ()
	{
	
	}


    void FixedUpdate()
    {
		// With CD 0.5 and three emits in one frame, the first shows at once, the second about 0.5
		// s later and the third about 1 s later.
		if (waiting <= 0 && queue.Count > 0)
        {
            GameObject temp = queue.Dequeue();
            temp.SetActive(true);
			waiting = CD;
        }
        if (waiting > 0)
        {
			// Inside FixedUpdate, Time.deltaTime equals the fixed step, so the countdown runs in
			// scaled game seconds.
			waiting -= Time.deltaTime;
        }
    }

	public void EmitAdd(string content)
    {
		GameObject obj = Instantiate(Add, Add.transform.position, Add.transform.rotation) as GameObject;
         // Assigning parent keeps the clone at the template's world position; the scale is then
         // reset to one.
         obj.transform.parent = this.transform;
         obj.transform.localScale = Vector3.one;

         obj.GetComponent<Text>().text = content;

        queue.Enqueue(obj);
    }
	
	public void EmitSub(string content)
	{
		GameObject obj = Instantiate(Sub, Sub.transform.position, Sub.transform.rotation) as GameObject;
		obj.transform.parent = this.transform;
		obj.transform.localScale = Vector3.one;
		
		obj.GetComponent<Text>().text = content;
		
		queue.Enqueue(obj);
	}
	public void EmitCrit(string content)
	{
		GameObject obj = Instantiate(Crit, Crit.transform.position, Crit.transform.rotation) as GameObject;
		obj.transform.parent = this.transform;
		obj.transform.localScale = Vector3.one;
		
		obj.GetComponent<Text>().text = content;
		
		queue.Enqueue(obj);
	}
}
