/*
 * Sound effect that plays when the Button on the same object is clicked, and on each enable when
 * the object also carries an Animator.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("基础组件/音效")]
public class GameSound : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Button button = GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(OnCall);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
    public void OnCall()
    {
        this.GetComponent<AudioSource>().Play();
    }

    public void OnEnable()
    {
        Animator animator = GetComponent<Animator>();
        if (animator != null)
        {
            OnCall();
        }
    }

}
