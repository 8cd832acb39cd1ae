// Stand-in for the Unity engine's UnityEngine.EventSystems pointer interfaces and PointerEventData:
// ItemClickCtrl implements the three; the host calls OnPointerClick when the player clicks an object.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class PointerEventData
    {
    }
}
