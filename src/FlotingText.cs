/*
 * Floating text that rises Top units in local y over TTL seconds, then destroys itself; with TTL 1
 * and Top 250 it climbs 250 units in one second.
 */
using DG.Tweening;
using UnityEngine;

public class FlotingText : MonoBehaviour
{
    [SerializeField]
    [Header("生命")]
    public float TTL = 1;
    [HideInInspector]
    float CD;
    [SerializeField]
    [Header("高度")]
    int Top = 250;
    // Use this for initialization
    void Start()
    {
        float AimY = transform.localPosition.y + Top;
        CD = TTL;
        transform.DOLocalMoveY(AimY, TTL);
    }

    // Update is called once per frame
    void Update()
    {
        CD -= Time.deltaTime;
        if(CD <= 0)
        {
            Destroy(this.gameObject);
        }
    }
}
