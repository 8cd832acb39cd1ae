/*
 * Relays Unity pointer click, enter and exit events on this GameObject to subscribed handlers,
 * passing the owner object and owner GameObject stored in its public fields. Set those fields
 * before the pointer events fire; otherwise handlers receive null.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Handlers get the stored owner and its GameObject, never the PointerEventData.
/// </summary>
public delegate void ItemClick(object sender, GameObject senderGameObject);
public delegate void MouseEnter(object sender);
public delegate void MouseExit(object sender);

/// <summary>
/// 物品点击回调处理
/// </summary>
public class ItemClickCtrl : MonoBehaviour ,IPointerClickHandler,IPointerEnterHandler,IPointerExitHandler {

    /// <summary>
    /// 所有者
    /// </summary>
    public  object sender = null;
    /// <summary>
    /// 所有者对应的游戏体对象
    /// </summary>
    public GameObject senderGameObject = null;


    private void Start () {
	}
	
	private void Update () {
	}

    /// <summary>
    /// 定义物品点击事件
    /// </summary>
    public event ItemClick ItemClickEvent;//定义点击游戏体的事件
    public event MouseEnter MouseEnterEvent;
    public event MouseExit MouseExitEvent;

    /// <summary>
    /// 当游戏体收到单击事件时被调用
    /// </summary>
    public  void OnPointerClick (PointerEventData eventData) {
        // With no subscribers the event is null, so raising it without this check would throw.
        if (ItemClickEvent != null) {
            ItemClickEvent(sender,senderGameObject);
        }
    }

    /// <summary>
    /// Enter and exit pass only the owner object, not its GameObject.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData) {

        if (MouseEnterEvent != null) {
            MouseEnterEvent(sender);
        }
    }

    public void OnPointerExit(PointerEventData eventData) {

        if (MouseExitEvent != null) {
            MouseExitEvent(sender);
        }
    }
}
