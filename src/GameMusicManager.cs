using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameMusicManager : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {


    }

    public List<GameMusic> Musics;
    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 暂停所有的音乐
    /// </summary>
    public void PauseAll()
    {
        // Destroyed entries are skipped.
        Musics.ForEach(a =>
        {
            if (a == null)
            {
                return;
            }
            a.GetComponent<AudioSource>().Pause();
        });
    }

    /// <summary>
    /// 激活第一个
    /// </summary>
    public void UnPauseFirst()
    {
        // Tracks are unpaused in list order until one is playing. A stopped track stays silent, so
        // the walk moves on to the next.
        for (int i = 0; i < Musics.Count; i++)
        {
            if (Musics[i] == null)
            {
                // A destroyed entry is skipped, as in PauseAll.
                continue;
            }
            Musics[i].GetComponent<AudioSource>().UnPause();
            if (Musics[i].GetComponent<AudioSource>().isPlaying)
            {
                return;
            }
        }
    }
}
