/*
 * Background track that pauses the other registered tracks when it starts, resumes one of them
 * when it stops, and mutes itself while the MusicSwitch preference is not 1.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("基础组件/音乐")]
public class GameMusic : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

        Button button = GetComponent<Button>();

        if (button != null)
        {
            button.onClick.AddListener(OnEnable);
        }
        UnityEngine.Object.FindObjectOfType<GameMusicManager>().Musics.Add(this);
        // Unity has already called OnEnable before Start; this repeat runs once the track is in
        // Musics.
        OnEnable();
    }

    // Update is called once per frame
    void Update()
    {

    }
    float volume;
    void Awake()
    {
        // Keeps the inspector volume so the switch can restore it after muting; FixedUpdate
        // applies the preference on every physics step.
        volume = GetComponent<AudioSource>().volume;
        FixedUpdate();
    }
    private void FixedUpdate()
    {
        int OnOff = PlayerPrefs.GetInt("MusicSwitch", 1);
        if (OnOff == 1)
        {
            GetComponent<AudioSource>().volume = volume;
        }
        else
        {
            GetComponent<AudioSource>().volume = 0;
        }
    }
    public void OnEnable()
    {

        FindObjectOfType<GameMusicManager>().PauseAll();
        this.GetComponent<AudioSource>().Play();
    }
    public void OnDisable()
    {
        this.GetComponent<AudioSource>().Stop();
        if (FindObjectOfType<GameMusicManager>() != null)
        {
            FindObjectOfType<GameMusicManager>().UnPauseFirst();
        }
    }
}
