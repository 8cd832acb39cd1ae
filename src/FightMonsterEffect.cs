using UnityEngine;

public class FightMonsterEffect : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnFinish()
    {
        // GetComponentInParent also checks this object itself.
        var p = GetComponentInParent<FightMonster>();

    }

    private void OnStart()
    {
        var p = GetComponentInParent<FightMonster>();

    }
}
